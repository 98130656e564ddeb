/*
 * Plays a captioned slideshow in which each slide is spawned from a prefab, faded in, panned and
 * scaled over its visible time, then faded out as the next one starts. ShowNextSlide chains itself
 * through coroutines and advances the shared currentSlideIndex, which OnGUI also reads to pick the
 * caption. Reaching the end of the slides array, or a mouse click, leads to ShowEnd, which
 * destroys the remaining slides and reports completion once.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Scenes/Animatic")]
public class SceneAnimatic : MonoBehaviour
{
	public AnimaticSlide[] slides = null;
	
	private ArrayList activeSlides = new ArrayList();
	
	public float fadeTime = 0;
	
	public GameObject slidePrefab = null;
	
	public GUISkin captionSkin = null;
	
	/// <summary>
	/// Starts at -1 so the first increment in ShowNextSlide selects slide 0.
	/// </summary>
	private int currentSlideIndex = -1;
	private bool isLastSlide = false;
	private bool isDone = false;
	
	public void Start()
	{
		StartCoroutine(ShowNextSlide());
	}
	
	public IEnumerator ShowNextSlide()
	{
		if ( !(isDone) )
		{
			currentSlideIndex++;
			// The call made after the last slide only raises this flag, and the previous slide's
			// coroutine calls ShowEnd once its fade-out is done.
			if ( slides.Length == currentSlideIndex )
			{
				isLastSlide = true;
			}
			else
			{
				GameObject slide = (GameObject) UnityEngine.Object.Instantiate(slidePrefab, new Vector3(0, 0, 0), Quaternion.identity);
				Transform slideXform = slide.transform;
				Renderer slideRenderer = slide.renderer;
				
				activeSlides.Add(slide);
				
				slideXform.position = slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].initialPosition;
				slideXform.localScale = slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].initialScale;
				slideRenderer.material.mainTexture = slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].image;
				
				StartCoroutine(FadeSlide(slideRenderer, 1));
				
				StartCoroutine(MoveScaleSlide(slideXform, (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].initialPosition), (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].endingPosition), (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].initialScale), (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].endingScale), (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].visibleTime)));
				
				// The next slide starts fadeTime early so the two cross-fade: with visibleTime 5
				// and fadeTime 1, this waits 4 seconds and then both fades run together for 1
				// second.
				yield return new WaitForSeconds(slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].visibleTime - fadeTime);
				
				StartCoroutine(ShowNextSlide());
				
				yield return StartCoroutine(FadeSlide(slideRenderer, 0));
				
				activeSlides.Remove(slide);
				
				UnityEngine.Object.Destroy(slide);
				
				if ( isLastSlide )
				{
					ShowEnd();
				}
				
				yield break;
			}
		}
	}
	
	public void Update()
	{
		if ( UnityEngine.Input.GetMouseButtonDown(0) )
		{
			ShowEnd();
		}
	}
	
	public void ShowEnd()
	{
		// This guard lets the completion message go out only once, whether it is reached by a
		// click or by the last slide.
		if ( isDone )
		{
			return;
		}
		
		foreach ( UnityEngine.GameObject o in activeSlides )
		{
			UnityEngine.Object.Destroy(o);
		}
		
		isDone = true;
		
		Game.instance.gameObject.SendMessage("Animatic_Finished");
	}
	
	public IEnumerator MoveScaleSlide(Transform slide, Vector3 initPos, Vector3 endPos, Vector3 initScl, Vector3 endScl, float time)
	{
		float startTime = UnityEngine.Time.time;
		while ( UnityEngine.Time.time - startTime < time )
		{
			if ( !slide )
			{
				yield break;
			}
			
			slide.position = UnityEngine.Vector3.Lerp(initPos, endPos, (UnityEngine.Time.time - startTime) / time);
			slide.localScale = UnityEngine.Vector3.Lerp(initScl, endScl, (UnityEngine.Time.time - startTime) / time);
			
			yield return null;
		}
		
		// The lerp fraction stays below 1 inside the loop, so these lines snap the slide to its
		// exact end values.
		slide.position = endPos;
		slide.localScale = endScl;
		
		yield break;
	}
	
	public IEnumerator FadeSlide(Renderer slide, float alphaDest)
	{
		float startTime = UnityEngine.Time.time;
		// The fade starts at the opposite alpha: a target of 1 starts at 0, and a target of 0
		// starts at 1.
		float alpha = UnityEngine.Mathf.Abs(alphaDest - 1);
		while ( UnityEngine.Time.time - startTime < fadeTime )
		{
			// Stops if ShowEnd destroyed the slide mid-fade.
			if ( !slide )
			{
				yield break;
			}
			
			UnityEngine.Color c = slide.material.color;
			c.a = UnityEngine.Mathf.Lerp(alpha, alphaDest, (UnityEngine.Time.time - startTime) / fadeTime);
			slide.material.color = c;
			
			yield return null;
		}
		
		UnityEngine.Color color = slide.material.color;
		color.a = alphaDest;
		slide.material.color = color;
	}
	
	public void OnGUI()
	{
		GUI.skin = captionSkin;
		
		GUI.matrix = Global.instance.guiMatrix;
		
		if ( !(isDone) )
		{
			if ( !(isLastSlide) )
			{
				// The caption box runs from the slide's captionPosition down to 750 across a
				// 1000-wide area, scaled by the shared GUI matrix.
				GUI.Label(new Rect(0, (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].captionPosition), 1000, 750 - (slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].captionPosition)), slides[RuntimeServices.NormalizeArrayIndex(slides, currentSlideIndex)].caption);
			}
		}
	}
}
