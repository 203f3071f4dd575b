/*
 * Fades the materials of all child renderers that use the named shader by lowering one shared
 * alpha every frame, and destroys the object once that alpha reaches zero.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
	public float fadeTime = 5;
	public string shaderName = "Transparent/VertexLit with Z";

	private float fadingOutSpeed;
	private float alphaValue;
	private Renderer[] rendererObjects;
	private Shader shader;

	private float MaxAlpha() {
		float maxAlpha = 0;
		rendererObjects = GetComponentsInChildren<Renderer>();
		foreach(Renderer rendererObject in rendererObjects) {
			foreach(Material material in rendererObject.materials) {
				if(material.shader == shader) {
					maxAlpha = Mathf.Max(maxAlpha, material.color.a);
				}
			}
		}
		return maxAlpha;
	}

	public virtual void Start() {
		shader = Shader.Find(shaderName);
		// Must come after Shader.Find, because MaxAlpha compares against shader; if no material
		// matches, this is 0 and the first Update destroys the object.
		alphaValue = MaxAlpha();
		// A maximum alpha of 0.8 with fadeTime 5 falls by 0.2 per second and lasts 4 seconds.
		fadingOutSpeed = 1 / fadeTime;
		rendererObjects = GetComponentsInChildren<Renderer>();
		
		foreach(Renderer rendererObject in rendererObjects) {
			rendererObject.enabled = true;
		}
	}
	public virtual void Update() {
		alphaValue -= Time.deltaTime * fadingOutSpeed;
		if(alphaValue <= 0) {
			Destroy(transform.gameObject);
		}
		foreach(Renderer rendererObject in rendererObjects) {
			if(!rendererObject) continue;
			foreach(Material material in rendererObject.materials) {
				if(!material) continue;
				if(material.shader == shader) {
					Color color = material.color;
					// Caps each alpha without ever raising it, so a fainter material keeps its own
					// alpha until the shared value drops below it.
					color.a = Mathf.Min(color.a, alphaValue);
					color.a = Mathf.Clamp(color.a, 0, 1);
					
					material.SetColor("_Color", color);
				} 
			}
		}
	}
}
