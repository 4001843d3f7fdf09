/*
 * Plays one camera effect at a time: a shake that jitters the parent's local position, or a zoom
 * that moves this transform in world space and then returns it. Starting either effect stops the
 * running one through currentEffect. shakeOrigin keeps the shake's rest position, so an
 * interrupted shake is undone instead of leaving an offset. The zoom turns the Follow component
 * off while it moves.
 */
using UnityEngine;
using System.Collections;

public class CameraEffects : MonoBehaviour
{
	[Header("Asignar el padre de la cámara (un GameObject vacío que contenga la cámara)")]
	public Transform cameraParent;

	private Follow followScript;
	private Coroutine currentEffect;
	/// <summary>
	/// Set while a shake runs; null means the parent is at rest.
	/// </summary>
	private Vector3? shakeOrigin;

	void Awake()
	{
		followScript = GetComponent<Follow>();

		if (cameraParent == null && transform.parent != null)
		{
			cameraParent = transform.parent;
		}
	}

	/// -----------------------------------------------------
	/// Sacudida con valores por defecto
	/// Clic derecho en el Component para ejecutar.
	/// -----------------------------------------------------
	[ContextMenu("Efecto: Sacudida (default)")]
	public void ShakeCameraDefault()
	{
		ShakeCamera(0.5f, 0.3f);
	}

	public void ShakeCamera(float duration, float magnitude)
	{
		if (currentEffect != null)
			StopCoroutine(currentEffect);
		// Re-enabled here because a stopped zoom may have left Follow disabled.
		if (followScript != null)
			followScript.enabled = true;
		currentEffect = StartCoroutine(ShakeCoroutine(duration, magnitude));
	}

	IEnumerator ShakeCoroutine(float duration, float magnitude)
	{
		if (cameraParent == null)
			yield break;
		// A shake that replaces an unfinished one reuses the saved origin instead of the jittered
		// position.
		Vector3 originalPos = shakeOrigin ?? cameraParent.localPosition;
		shakeOrigin = originalPos;
		float elapsed = 0f;
		while (elapsed < duration)
		{
			// Offsets fall in [-magnitude, magnitude] on x and y only; with the default 0.3 the
			// parent strays at most 0.3 units per axis.
			float x = Random.Range(-1f, 1f) * magnitude;
			float y = Random.Range(-1f, 1f) * magnitude;
			cameraParent.localPosition = originalPos + new Vector3(x, y, 0f);
			elapsed += Time.deltaTime;
			yield return null;
		}
		cameraParent.localPosition = originalPos;
		shakeOrigin = null;
		currentEffect = null;
	}

	/// -----------------------------------------------------
	/// Zoom con valores por defecto
	/// Clic derecho en el Component para ejecutar.
	/// -----------------------------------------------------
	[ContextMenu("Efecto: Zoom Dinámico (default)")]
	public void ZoomEffectDefault()
	{
		ZoomEffect(new Vector3(0f, 0f, -10f), 0.5f, 1f);
	}

	public void ZoomEffect(Vector3 targetZoom, float duration, float holdTime)
	{
		if (currentEffect != null)
			StopCoroutine(currentEffect);
		// Undo a stopped shake's offset before zooming.
		if (shakeOrigin != null)
			cameraParent.localPosition = shakeOrigin.Value;
		shakeOrigin = null;
		currentEffect = StartCoroutine(ZoomCoroutine(targetZoom, duration, holdTime));
	}

	IEnumerator ZoomCoroutine(Vector3 targetZoom, float duration, float holdTime)
	{
		if (followScript != null)
			followScript.enabled = false;

		Vector3 originalPos = transform.position;
		// With a duration of 0 both loops are skipped and the camera snaps straight to each
		// position.
		float elapsed = 0f;

		// Fase 1: Zoom hacia targetZoom
		while (elapsed < duration)
		{
			transform.position = Vector3.Lerp(originalPos, targetZoom, elapsed / duration);
			elapsed += Time.deltaTime;
			yield return null;
		}
		transform.position = targetZoom;

		yield return new WaitForSeconds(holdTime);

		// Retorno al hijo(1) si existe
		Vector3 returnPos = transform.position;
		// Without a second child under cameraParent, the return phase moves from targetZoom to
		// itself, so the camera stays there.
		if (cameraParent != null && cameraParent.childCount > 1)
		{
			returnPos = cameraParent.GetChild(1).position;
		}

		elapsed = 0f;
		while (elapsed < duration)
		{
			transform.position = Vector3.Lerp(targetZoom, returnPos, elapsed / duration);
			elapsed += Time.deltaTime;
			yield return null;
		}
		transform.position = returnPos;


		// Re-activar el seguimiento
		if (followScript != null)
			followScript.enabled = true;
		currentEffect = null;
	}
}
