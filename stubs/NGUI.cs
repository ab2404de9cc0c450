// Stand-in for the NGUI widget kit, which can't be had here: the widgets and tweens that src/ calls.
// All of them run on unscaled time, so panels still move while the game is frozen.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UIButton : MonoBehaviour {
	public string normalSprite = "";
}

public class UISlider : MonoBehaviour {
	float sliderValue = 1;
	/// <summary>Kept within 0 to 1.</summary>
	public float value {
		get { return sliderValue; }
		set { sliderValue = Mathf.Clamp(value, 0, 1); }
	}
}

/// <summary>While enabled, moves its object's localPosition to target, then switches itself off.</summary>
public class SpringPanel : MonoBehaviour {
	public Vector3 target;
	public float strength = 10;

	void Update(){
		Vector3 position = Vector3.Lerp(transform.localPosition, target, strength * Time.unscaledDeltaTime);
		if((position - target).magnitude < 0.01f){
			position = target;
			enabled = false;
		}
		transform.localPosition = position;
	}
}

/// <summary>Runs from 0 to 1 over duration once reset and enabled, then switches itself off.</summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1;
	float factor;

	public void ResetToBeginning(){
		factor = 0;
	}
	protected void Update(){
		factor = Math.Min(1, factor + Time.unscaledDeltaTime / duration);
		Apply(factor);
		if(factor >= 1){
			enabled = false;
		}
	}
	protected abstract void Apply(float factor);
}

/// <summary>Holds its object's alpha and fades it.</summary>
public class TweenAlpha : UITweener {
	public float from = 1, to = 1, value = 1;

	/// <summary>Fades the object's alpha from where it is to alpha over duration.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha){
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.ResetToBeginning();
		tween.enabled = true;
		return tween;
	}
	protected override void Apply(float factor){
		value = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Turns its object from `from` to `to`, both Euler angles.</summary>
public class TweenRotation : UITweener {
	public Vector3 from, to;

	protected override void Apply(float factor){
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}

/// <summary>Once enabled, shows its UILabel's text a few letters at a time.</summary>
public class TypewriterEffect : MonoBehaviour {
	public float charsPerSecond = 20;
	UILabel label;
	string fullText;
	float shown;

	void Start(){
		label = GetComponent<UILabel>();
		fullText = label.text;
		label.text = "";
	}
	void Update(){
		shown += charsPerSecond * Time.unscaledDeltaTime;
		int count = Math.Min(fullText.Length, (int)shown);
		label.text = fullText.Substring(0, count);
		if(count == fullText.Length){
			enabled = false;
		}
	}
}
