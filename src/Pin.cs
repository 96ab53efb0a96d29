/*
 * Counts collisions in hits and fades the renderer from cyan back to its material color over 120
 * frames. It does this through a property block, leaving the shared material unchanged.
 */
using System.Collections;
using UnityEngine;
using ZSerializer;

public class Pin : PersistentMonoBehaviour
{
    Renderer _renderer;
    MaterialPropertyBlock _propBlock;

    public int hits;

    void Awake()
    {
        _propBlock = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();
    }

    void OnCollisionEnter(Collision other)
    {
        StopAllCoroutines(); // does not get serialized
        StartCoroutine(PingColor());
        hits++;                     // but this does.. :)
    }

    IEnumerator PingColor()
    {
        var color = _renderer.sharedMaterial.color;

        for (var i = 0; i < 120; i ++)
        {
            // At i 60, t is 0.5, halfway between the colors; the last frame reaches 119/120, not
            // fully the original color.
            var t = i / 120f;
            _renderer.GetPropertyBlock(_propBlock);
            _propBlock.SetColor("_Color", Color.Lerp(Color.cyan, color, t));
            _renderer.SetPropertyBlock(_propBlock);
            yield return null;
        }
    }
}
