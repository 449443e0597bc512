using UnityEngine;

/// <summary>
/// Scores a traced circle once its drawing surface reports finished, passes the score on as damage,
/// then removes the whole circle so it is scored only once.
/// </summary>
public class CalculateTotalScoreController : MonoBehaviour
{
    private SpriteRenderer targetCircle;
    private DrawOnTextureController drawingSurface;
    private CircleEffectController circleEffect;

    void Start()
    {
        targetCircle = transform.Find("Sprite_TargetCircle").gameObject.GetComponent<SpriteRenderer>();
        drawingSurface = transform.Find("Sprite_DrawingSurface").gameObject.GetComponent<DrawOnTextureController>();
        circleEffect = GetComponent<CircleEffectController>();
    }

    void Update()
    {
        // finished stays true once the stroke ends. Destroying the object right after is what
        // limits DealDamage to a single call.
        if(drawingSurface.finished)
        {
            circleEffect.DealDamage(CalculateScore());
            Destroy(this.gameObject);
        }
    }


    float CalculateScore()
    {
        Texture2D drawingTexture = drawingSurface.texture;
        Texture2D targetTexture = targetCircle.sprite.texture;
        int totalPixels = targetTexture.width * targetTexture.height;

        int hit = 0; // pixels that the player drew correctly
        int outside = 0; // pixels that the player drew outside the target area (and doesn't count for or against them)
        int missed = 0; // pixels that were part of the target area, but weren't drawn (and count against them)

        Color[] drawingPixels = drawingTexture.GetPixels();
        Color[] targetPixels = targetTexture.GetPixels();

        // Pixels are compared by index, so the drawing texture and the target sprite texture must
        // have equal width and height. A score of zero is below the cast threshold, so no spell
        // fires.
        if(targetPixels.Length != drawingPixels.Length)
        {
            Debug.LogError("Target and Drawn surfaces should be the same size! Now I don't know what to do :(");
            return 0f;
        }

        for(int i = 0; i < targetPixels.Length; i++)
        {
            Color drawnPixel = drawingPixels[i];
            Color targetPixel = targetPixels[i];

            // A pixel counts as drawn, or as part of the target, when its alpha is over half.
            bool drawn = drawnPixel.a > 0.5;
            bool shouldDraw = targetPixel.a > 0.5;

            if (drawn && shouldDraw)
            {
                hit++;
            }
            else if (drawn && !shouldDraw)
            {
                outside++;
            }
            else if (!drawn && shouldDraw)
            {
                missed++;
            }
        }

        return ScaleScore(hit, outside, missed, totalPixels);
    }

    // allow the player to draw slightly outside the circle
    float ScaleScore(int hit, int outside, int missed, int total)
    {
        // Fraction of the target's pixels that the player covered; strokes outside the target
        // never lower it. Example: 1000 target pixels with 600 covered gives 0.6.
        return (float)hit / (hit+missed);
    }
}
