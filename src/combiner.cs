/*
 * On S, bakes the current view into a sprite: m_camera renders once into m_renderTexture, the
 * pixels are copied into a new Texture2D, and a new "screen" child on the "decals" layer shows
 * that texture scaled to fill the main camera's view. Earlier children are destroyed on each bake.
 */
using UnityEngine;

public class combiner : MonoBehaviour {


    [SerializeField]
    private RenderTexture m_renderTexture;
    [SerializeField]
    private Camera m_camera;
    private GameObject screen;
    private bool m_needScreen;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            Screen();
        }
    }

    private void Screen()
    {
        // The camera is enabled only for this manual Render and disabled at the end, so it draws
        // only on demand.
        m_camera.enabled = true;
        m_camera.Render();

        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        // The last bake's texture and sprite go with its screen.
        if (screen != null)
        {
            Destroy(screen.GetComponent<SpriteRenderer>().sprite.texture);
            Destroy(screen.GetComponent<SpriteRenderer>().sprite);
        }

        screen = new GameObject();
        screen.name = "screen";
        screen.transform.parent = transform;
        screen.layer = LayerMask.NameToLayer("decals");

        // ReadPixels copies from the active render texture, so it must be set before the copy and
        // cleared afterwards.
        RenderTexture.active = m_renderTexture;
        SpriteRenderer spriteRenderer = screen.AddComponent<SpriteRenderer>();
        // Height and width are the main camera's view in pixels at 100 pixels per unit, which is
        // Sprite.Create's default.
        int height = (int)(Camera.main.orthographicSize * 2 * 100);
        int width = (int)(height * Camera.main.aspect);

        Texture2D myTexture = new Texture2D(m_renderTexture.width, m_renderTexture.height, TextureFormat.ARGB32, false);
        myTexture.ReadPixels(new Rect(0, 0, myTexture.width, myTexture.height), 0, 0);
        myTexture.Apply();
        Sprite sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
        spriteRenderer.sprite = sprite;

        // Example: orthographicSize 5 gives height 1000; a 512-pixel-high texture gets y scale
        // 1000/512 ≈ 1.95, making its 5.12-unit sprite 10 units, the full view height.
        screen.transform.localScale = new Vector3((float)width / m_renderTexture.width, (float)height / m_renderTexture.height, 1);
        
        RenderTexture.active = null;

        m_camera.enabled = false;
    }
}
