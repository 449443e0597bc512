// Stand-in for the InControl input library: named actions bound to keys, read from the Unity
// engine stand-in's Input, with only what PlayerController calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum Key { A, D, W, S, Q, E, Space }

    public class PlayerAction
    {
        List<KeyCode> keys = new List<KeyCode>();

        public void AddDefaultBinding(Key key) => keys.Add(Enum.Parse<KeyCode>(key.ToString()));

        // Pressed while a bound key is held; WasPressed on the frame one goes down.
        public bool IsPressed => keys.Exists(Input.GetKey);
        public bool WasPressed => keys.Exists(Input.GetKeyDown);
    }

    /// <summary>
    /// Its value is its positive action minus its negative one: -1, 0 or 1.
    /// </summary>
    public class PlayerOneAxisAction
    {
        PlayerAction negative;
        PlayerAction positive;

        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive)
        {
            this.negative = negative;
            this.positive = positive;
        }

        public float Value => (positive.IsPressed ? 1 : 0) - (negative.IsPressed ? 1 : 0);
        public bool IsPressed => Value != 0;

        public static implicit operator float(PlayerOneAxisAction action) => action.Value;
        public static implicit operator bool(PlayerOneAxisAction action) => action.IsPressed;
    }

    public abstract class PlayerActionSet
    {
        protected PlayerAction CreatePlayerAction(string name) => new PlayerAction();

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            return new PlayerOneAxisAction(negativeAction, positiveAction);
        }
    }
}
