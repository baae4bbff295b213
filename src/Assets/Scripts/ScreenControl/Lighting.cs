/*
 * Builds two 480 by 352 texture overlays on the foreground layer and paints scene shapes into
 * them: an additive light map drawn above a multiplied ambient map. MakeLightsRenderer and
 * MakeAmbientRenderer must run first, since they create the textures and renderers that every
 * other method uses. ApplyLighting and ApplyAmbient find tagged sprite objects, copy their pixels
 * into the matching map, and deactivate the sources. World positions map to texels at 16 per unit
 * over a 30 by 22 unit area centered on the origin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Lighting : MonoBehaviour
{
    public Material multiply;
    public Material additve;
    public Color ambientColor;
    public float lightIntensity;
    SpriteRenderer lightsRenderer;
    SpriteRenderer ambientRenderer;
    private void Awake()
    {
        CoreM.lighting = this;
    }

    private Texture2D lights_texture;
    private Sprite lights_sprite;

    private Texture2D ambient_texture;
    private Sprite ambient_sprite;

    void Start()
    {
    }

    public void MakeLightsRenderer()
    {
        lightsRenderer = new GameObject("LightsRenderer").AddComponent<SpriteRenderer>();
        lightsRenderer.transform.SetParent(this.transform);
        lightsRenderer.sortingLayerName = "foreground";
        // Order 2 puts the lights above the ambient renderer's order 1 in the same layer.
        lightsRenderer.sortingOrder = 2;
        // 480 by 352 texels at 16 per unit covers 30 by 22 world units, the range the Apply
        // methods convert to.
        Rect spriteRect = new Rect(0, 0, 480, 352);
        lights_texture = new Texture2D(480,352, TextureFormat.RGBA32, false);

        for (int x = 0; x < 480; x++)
        {
            for (int y = 0; y < 352; y++)
            {
                lights_texture.SetPixel(x, y, Color.clear);    //Whole lightmap set to completely transparent
            }
        }
        lights_texture.Apply();
        lights_sprite = Sprite.Create(lights_texture, spriteRect, new Vector2(0.5f, 0.5f), 16f);
        lightsRenderer.sprite = lights_sprite;
        lightsRenderer.material = additve;
    }

    public void MakeAmbientRenderer()
    {
        ambientRenderer = new GameObject("Ambient").AddComponent<SpriteRenderer>();
        ambientRenderer.transform.SetParent(this.transform);
        ambientRenderer.sortingLayerName = "foreground";
        ambientRenderer.sortingOrder = 1;
        Rect spriteRect = new Rect(0, 0, 480, 352);
        ambient_texture = new Texture2D(480, 352, TextureFormat.RGBA32, false);

        for (int x = 0; x < 480; x++)
        {
            for (int y = 0; y < 352; y++)
            {
                ambient_texture.SetPixel(x, y, Color.white);
            }
        }
        ambient_texture.Apply();
        ambient_sprite = Sprite.Create(ambient_texture, spriteRect, new Vector2(0.5f, 0.5f), 16f);
        ambientRenderer.sprite = ambient_sprite;
        ambientRenderer.material = multiply;
    }


    public void ResetLight()
    {
        for (int x = 0; x < 480; x++)
        {
            for (int y = 0; y < 352; y++)
            {
                lights_texture.SetPixel(x, y, Color.clear);    //Whole lightmap set to completely transparent
            }
        }
        lights_texture.Apply();
    }

    public void ResetAmbient()
    {
        for (int x = 0; x < 480; x++)
        {
            for (int y = 0; y < 352; y++)
            {
                ambient_texture.SetPixel(x, y, Color.clear);  
            }
        }
        ambient_texture.Apply();
    }

    public void UpdateAmbient(Color _ambientColor)
    {
        // A nearly transparent argument, with alpha under 0.02, falls back to the inspector
        // ambientColor.
        if ( _ambientColor.a < 0.02f)
        {
            _ambientColor = ambientColor;
        }
        for (int x = 0; x < 480; x++)
        {
            for (int y = 0; y < 352; y++)
            {
                // The texture is refilled white so the tint comes entirely from the renderer
                // color.
                ambient_texture.SetPixel(x, y, Color.white);
            }
        }
        ambient_texture.Apply();
        ambientRenderer.color = _ambientColor;
    }

    public void ApplyLighting()
    {
        // FindGameObjectsWithTag returns only active objects, and each source is deactivated after
        // baking, so a later call skips lights already applied.
        List<GameObject> customLights = new List<GameObject>(GameObject.FindGameObjectsWithTag("customlight"));
        for ( int i=0; i < customLights.Count; i ++ )
        {
            SpriteRenderer sr = customLights[i].GetComponent<SpriteRenderer>();
            Vector2 start = sr.transform.position;
            // Example: world x 0 gives (0 + 15) / 30 * 480 = 240, and world y 0 gives (0 + 11) /
            // 22 * 352 = 176, the texture center. Values outside the area clamp to the edges.
            start.x += 15;
            start.x = (start.x / 30f) * 480;
            start.x = Mathf.FloorToInt(Mathf.Clamp(start.x, 0, 480));

            start.y += 11;
            start.y = (start.y / 22f) * 352;
            start.y = Mathf.FloorToInt(Mathf.Clamp(start.y, 0, 352));

            Texture2D sourceTex = sr.sprite.texture;
            for ( int x=0; x < sourceTex.width; x ++ )
            {
                for ( int y = 0; y < sourceTex.height; y ++ )
                {
                    Color pixel = sourceTex.GetPixel(x, y);
                    
                    pixel.r *= sr.color.r;
                    pixel.g *= sr.color.g;
                    pixel.b *= sr.color.b;
                    pixel.a *= sr.color.a;
                    
                    // Source row y is written y texels below start, so the source image lands
                    // flipped vertically. Nearly transparent pixels are skipped, and the rest
                    // overwrite whatever earlier lights wrote.
                    if ( pixel.a > 0.01f && (int)start.x + x < 480 && (int)start.y - y >= 0 && (int)start.y - y < 352 )
                        lights_texture.SetPixel( (int)start.x + x , (int)start.y - y, pixel);
                }
            }
            sr.gameObject.SetActive(false);
        }
        lights_texture.Apply();
        Color lrNext = lightsRenderer.color;
        // The overall strength of the light map comes from lightIntensity, applied through the
        // renderer's alpha.
        lrNext.a = lightIntensity;
        lightsRenderer.color = lrNext;
    }

    public void ApplyAmbient()
    {
        List<GameObject> customLights = new List<GameObject>(GameObject.FindGameObjectsWithTag("customambient"));
        for (int i = 0; i < customLights.Count; i++)
        {
            SpriteRenderer sr = customLights[i].GetComponent<SpriteRenderer>();
            Vector2 start = sr.transform.position;
            start.x += 15;
            start.x = (start.x / 30f) * 480;
            start.x = Mathf.FloorToInt(Mathf.Clamp(start.x, 0, 480));

            start.y += 11;
            start.y = (start.y / 22f) * 352;
            start.y = Mathf.FloorToInt(Mathf.Clamp(start.y, 0, 352));

            Texture2D sourceTex = sr.sprite.texture;
            for (int x = 0; x < sourceTex.width; x++)
            {
                for (int y = 0; y < sourceTex.height; y++)
                {
                    Color pixel = sourceTex.GetPixel(x, y);
                    Color Ambient = ambient_texture.GetPixel((int)start.x + x, (int)start.y - y);
                    // Only the alpha of ambient shapes is kept; the color is forced to black.
                    pixel.r = 0;
                    pixel.g = 0;
                    pixel.b = 0;


                    // A pixel is written only if its alpha exceeds what is already there, so
                    // overlapping shapes keep the highest alpha.
                    if ( pixel.a > Ambient.a && (int)start.x + x < 480 && (int)start.y - y >= 0 && (int)start.y - y < 352 )
                        ambient_texture.SetPixel((int)start.x + x, (int)start.y - y, pixel);
                }
            }
            sr.gameObject.SetActive(false);
        }
        ambient_texture.Apply();
        Color arNext = ambientRenderer.color;
        // Alpha is forced to 1 so the ambient map shows at full strength.
        arNext.a = 1f;
        ambientRenderer.color = arNext;
    }

    void Update()
    {
    }
}
