/*
 * An enemy that keeps all of the base Enemy behaviour unchanged.
 */
using UnityEngine;

public class Ghoul : Enemy
{
}
