using UnityEngine;



// attached to a GameObject with a SpriteRenderer
// allows the player to draw, also does stuff behind the scenes to copy the drawing onto a texture, which is applied to the renderer
// will only draw once.
public class DrawOnTextureController : MonoBehaviour
{
    new Renderer renderer;
    Vector2 lastMousePosition; // last frame mouse position
    public Sprite drawBrush;
    public bool finished; // whether the person has finished drawing

    float distBetweenDraws;
    bool drawing;

    private RenderTexture renderTexture;
    Vector2 size;
    float brushRadius;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
        lastMousePosition = new Vector2();
        size = new Vector2(1024, 1024);
        brushRadius = 25f;
        distBetweenDraws = 10f;
        
        drawing = false;
        finished = false;
        // 1024x1024 canvas. brushRadius and distBetweenDraws are measured in these same pixel
        // units.
        renderTexture = new RenderTexture((int)size.x, (int)size.y, 24);
        renderer.material.shader = Shader.Find("Sprites/Default");
        renderer.material.SetTexture("_MainTex", renderTexture);
        ClearTexture();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 mousePos = GetRelativeMousePos();
    
        // Restarting from the current position stops the first segment from joining up with the
        // previous stroke.
        if (Input.GetMouseButtonDown(0))
        {
            lastMousePosition = mousePos;
            drawing = true;
        }

        // The canvas is bound as the render target for the whole frame and released again in
        // EndDrawing.
        BeginDrawing();
        if (Input.GetMouseButton(0))
        {
            HandleLineDraw(mousePos);
        }
        else if(drawing)
        {
            // Set when the button is up after any press; nothing clears it.
            finished = true;
        }
        EndDrawing();

        lastMousePosition = mousePos;
    }

    /// <summary>
    /// Each read copies the canvas into the same Texture2D, made on the first read.
    /// </summary>
    public Texture2D texture
    {
        get {
            CalculateTexture();
            return _texture;
        }
    }

    private Texture2D _texture;

    void BeginDrawing()
    {
        Graphics.SetRenderTarget(renderTexture);
        GL.PushMatrix();
        // A top of 0 and a bottom of size.y make y grow downward, unlike the mouse coordinates.
        GL.LoadPixelMatrix(0, size.x, size.y, 0);
    }

    void EndDrawing()
    {
        GL.PopMatrix();
        Graphics.SetRenderTarget(null);
    }

    void DrawBrushAt(Vector2 pos)
    {
        // Flips y to match the pixel matrix, and offsets by the radius so the brush is centred on
        // pos.
        Graphics.DrawTexture(new Rect(pos.x - brushRadius, size.y - pos.y - brushRadius, brushRadius * 2, brushRadius * 2), drawBrush.texture);
    }

    void HandleLineDraw(Vector2 mousePos)
    {
        // alpha = the percentage along the way we are.
        // suppose our start point is (0,0) and our end point is (9, 8). the distance is about 12 (12.0416)
        // So we will draw our brush 'steps' away from the start point until we get to the end point.

        var dist = Vector2.Distance(mousePos, lastMousePosition);
        var dir = (mousePos - lastMousePosition);

        // Fraction of the segment between stamps. Example: a 12.04 pixel move gives steps 0.83, so
        // stamps fall at alpha 0 and 0.83. The end point is stamped next frame as the new start.
        // With no movement, steps is infinite and a single stamp is drawn.
        var steps = distBetweenDraws /dist;

        float alpha = 0f;
        while(alpha < 1)
        {
            DrawBrushAt(lastMousePosition + dir * alpha);
            alpha += steps;
        }
    }


    // The canvas and its copy are not freed with the object, so they go with it here.
    void OnDestroy()
    {
        Destroy(renderTexture);
        Destroy(_texture);
    }

    void ClearTexture()
    {
        Graphics.SetRenderTarget(renderTexture);
        GL.Clear(true, true, Color.clear);
        Graphics.SetRenderTarget(null);
    }

    Vector2 GetRelativeMousePos()
    {
        Vector3 mousePos = Input.mousePosition;

        // Bottom-left corner of the sprite in world space.
        Vector3 relativeOrigin = renderer.bounds.center - renderer.bounds.extents;
        Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);

        Vector3 relativeMousePos = worldMousePos - relativeOrigin;
        
        Bounds rendererBounds = renderer.bounds;
        // Maps the mouse to canvas pixels with the origin at bottom-left. The sprite centre gives
        // (512, 512); points off the sprite fall outside 0..1024.
        return new Vector2(relativeMousePos.x/rendererBounds.size.x * size.x, relativeMousePos.y/rendererBounds.size.y * size.y);
    }

    void CalculateTexture()
    {
        Graphics.SetRenderTarget(renderTexture);

        if (_texture == null)
        {
            _texture = new Texture2D((int)size.x, (int)size.y);
        }
        // ReadPixels copies from the active render target, which is why the target is set first.
        _texture.ReadPixels(new Rect(Vector2.zero, size), 0, 0);
        
        Graphics.SetRenderTarget(null);

    }
}
