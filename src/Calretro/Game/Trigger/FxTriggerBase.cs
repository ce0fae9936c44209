/*
 * Drives a set of configured effects from one on/off state. Setting Switch to a new value shows
 * the matching "on" or "off" child sprite and walks actives: each entry's action is applied when
 * switching on and its opposite when switching off, with optional delays that are dropped if the
 * state goes off first. Start finds the sprites, shows the off state and launches the derived
 * class's SearchUnit coroutine. ActivateSwitcher polls isInside and turns the switch off once
 * isInside has stayed false past switchTime.
 */
namespace Calretro.Game.Trigger
{

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class FxTriggerBase : MonoBehaviour {

	public enum ComponentType {
		Script,
		GameObject,
		Animation,
		Audio
	};

	public enum ActionType {
		turnOn,
		turnOff
	};
	
	/// <summary>
	/// One effect entry: target is the GameObject acted on, component picks how it is toggled, and
	/// turnAfterTime is a delay in seconds that is honoured only when the switch turns on.
	/// </summary>
	[System.Serializable]
	public class ActionObject
	{
		public ComponentType component;
		public ActionType action;
		public GameObject target;
		public float turnAfterTime = 0;
		
		public ActionObject() {
			
		}		
	}	
	
	[TooltipAttribute("switch is toggle entering the trigger - when we go out then switch to contrary")]
	public bool isSwitcher = false;
	
	[TooltipAttribute("units to switch object")]
	public ActionObject[] actives;
	
	[TooltipAttribute("when we out then switch after time")]
	public float switchTime = 0.2f;
	
	private GameObject spriteOn;
	private GameObject spriteOff;
	
	protected bool isInside;
	
	public static readonly float UPDATE_WAIT_TIME = 0.1f;
	
	private bool _switch;
	
	/// <summary>
	/// The setter returns early on an unchanged value, so each effect fires once per real
	/// transition and repeated sets do not restart any delay.
	/// </summary>
	protected bool Switch {
		get {
			return _switch;
		} 
		set {
			 
			if (value == _switch) {
				return;
			}

			_switch = value;
			SpritesView = value;
			
			bool turnAction = false;
			foreach (var item in actives) 
			{	
				// Turning on applies the configured action and turning off inverts it, so a
				// turnOff entry disables its target on switch-on and re-enables it on switch-off.
				turnAction = item.action == ActionType.turnOn ? true : false;
				turnAction = value ? turnAction : !turnAction;
				
				switch (item.component)
				{
		
				case ComponentType.Script:
					// Delays apply only on switch-on; switch-off is always immediate.
					if (value && (item.turnAfterTime > 0) ) {
						// Acts on the first MonoBehaviour that GetComponent returns on the target,
						// whichever script that is.
						StartCoroutine(SwichDelayComponent((MonoBehaviour)item.target.GetComponent(typeof(MonoBehaviour)),item.turnAfterTime,turnAction));
					} else {
					((MonoBehaviour)item.target.GetComponent(typeof(MonoBehaviour))).enabled = turnAction;
					}
					break;
				
				case ComponentType.GameObject:
					if (value && (item.turnAfterTime > 0) ) {
						StartCoroutine(SwichDelayGameObject(item.target,item.turnAfterTime,turnAction));
					} else {
							item.target.SetActive(turnAction);
					}
					break;
				
				case ComponentType.Animation:
					if (value && (item.turnAfterTime > 0) ) {
						StartCoroutine(SwichDelayAnimation(item.target.animation,item.turnAfterTime,turnAction));
					} else {
							if (turnAction) {
							item.target.animation.Play();
						} else {
							item.target.animation.Stop();
						}
					}
					break;
				
				case ComponentType.Audio:
					if (value && (item.turnAfterTime > 0) ) {
						StartCoroutine(SwichDelayAudio(item.target.audio,item.turnAfterTime,turnAction));
					} else {
							if (turnAction) {
							item.target.audio.Play();
						} else {
							item.target.audio.Stop();
						}
					}
					break;
				
				}
			}
		}
	}
	
	protected bool SpritesView {
		set {
			if (spriteOn != null) {
				spriteOn.SetActive(value);
			}
			
			if (spriteOff != null) {
				spriteOff.SetActive(!value);
			}
		}
	}
	
	public void Start() {
		Transform tranformON = transform.FindChild("on");
		Transform tranformOFF = transform.FindChild("off");
		
		spriteOn = tranformON != null ? tranformON.gameObject : null;
		spriteOff = tranformOFF != null ? tranformOFF.gameObject : null;			
		
		SpritesView = false;
		
		StartCoroutine( SearchUnit() );
		
	}
	
	protected IEnumerator SwichDelayComponent(MonoBehaviour component, float time, bool action) {
		yield return new WaitForSeconds(time);
		// Switched off while waiting: the delayed action is dropped.
		if (!_switch) yield break;
		component.enabled = action;
	}
	
	protected IEnumerator SwichDelayGameObject(GameObject gameObject, float time, bool action) {
		yield return new WaitForSeconds(time);
		if (!_switch) yield break;
		gameObject.SetActive(action);
	}
	
	protected IEnumerator SwichDelayAnimation(Animation anim, float time, bool action) {
		yield return new WaitForSeconds(time);
		if (!_switch) yield break;
		if (action) {
			anim.Play();
		} else {
			anim.Stop();
		}
	}
	
	protected IEnumerator SwichDelayAudio(AudioSource audio, float time, bool action) {
		yield return new WaitForSeconds(time);
		if (!_switch) yield break;
		if (action) {
			audio.Play();
		} else {
			audio.Stop();
		}
	}
	
	protected abstract IEnumerator SearchUnit();

	
	protected IEnumerator ActivateSwitcher() {
		// The deadline is pushed forward on every poll while isInside holds, and the loop ends
		// only after a poll finds isInside false past the deadline. With switchTime 0.2 and a last
		// inside poll at t=5.0, the polls at 5.1 and 5.2 fail the strict check and the poll at 5.3
		// turns the switch off.
		float endSwitchTime = Time.time + switchTime;
		
		while (true) {
			if (isInside == true) {
				endSwitchTime = Time.time + switchTime;
			} else {
				if (Time.time > endSwitchTime) {
					break;	
				}
			}
		
			yield return new WaitForSeconds(UPDATE_WAIT_TIME);
		}
		
		Switch = false;
	}
	
}

}
