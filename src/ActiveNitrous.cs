/*
 * Gives a bike a five-second boost. When added to the bike's object, Start raises power and
 * jumpPower, recolours the exhaust particles and adds spot lights on both wheels. LifeNitro later
 * puts back the saved values, removes the lights and destroys this component. Without a GSBike on
 * the same object nothing is changed and the coroutine never starts.
 */
using UnityEngine;
using System.Collections;

public class ActiveNitrous : MonoBehaviour {

	private GSBike bike;
	private float savePower;
	private float savejumpPower;
	private Color[] saveColor;
	private Light tmpLightFront;
	private Light tmpLightBack;
	private float duration=5;

	// Use this for initialization
	void Start () {
	
		bike = GetComponent<GSBike>();
		
		
		if(bike){
			//Ускорение
			savePower = bike.power;
			savejumpPower = bike.jumpPower;
			// The originals are stored first so LifeNitro can restore them; for example power 10
			// becomes 15 and jumpPower 10 becomes 12.
			bike.power=savePower*1.5f;
			bike.jumpPower=savejumpPower*1.2f;
			
			
			//Частицы
			saveColor = bike.exhaust.GetComponent<ParticleAnimator>().colorAnimation;
			Color[] tmpColor = bike.exhaust.GetComponent<ParticleAnimator>().colorAnimation;
			// Three colour slots are written, so the exhaust's ParticleAnimator needs at least
			// three entries.
			tmpColor[0]=Color.cyan;
			tmpColor[1]=Color.blue;
			tmpColor[2]=Color.magenta;
			bike.exhaust.GetComponent<ParticleAnimator>().colorAnimation=tmpColor;
			
			
			//Свет
			tmpLightFront = bike.frontWheel.gameObject.AddComponent<Light>();
			tmpLightFront.type=LightType.Spot;
			tmpLightFront.range=0.7f;
			tmpLightFront.intensity=0.5f;
			tmpLightFront.color=new Color(200.0f/255,100.0f/255,10.0f/255,0.4f);
			
			tmpLightBack = bike.rearWheel.gameObject.AddComponent<Light>();
			tmpLightBack.type=LightType.Spot;
			tmpLightBack.range=1f;
			tmpLightBack.intensity=0.8f;
			tmpLightBack.color=new Color(45.0f/255,30.0f/255,63.0f/255,0.5f);
			
			StartCoroutine(LifeNitro());
		}
	}
	
	IEnumerator LifeNitro () {
		
		float elapsed = 0;
		while(elapsed<duration){
			elapsed+=Time.fixedDeltaTime;
			// With duration 5 the lights go off once elapsed passes 4.0 and come back on after
			// 4.5, giving one blink in the last second of the boost.
			if(elapsed>duration-1.0f){
					tmpLightFront.enabled=false;	
					tmpLightBack.enabled=false;	
				}
				if(elapsed>duration-0.5f){
					tmpLightFront.enabled=true;	
					tmpLightBack.enabled=true;	
				}
			yield return new WaitForFixedUpdate();
		}
		
		// The bike's values are restored only if the bike still exists; this component destroys
		// itself in either case.
		if(bike){	
			//Ускорение
			bike.power=savePower;
			bike.jumpPower=savejumpPower;
			bike.exhaust.GetComponent<ParticleAnimator>().colorAnimation=saveColor;;
			Destroy(tmpLightBack);
			Destroy(tmpLightFront);
		}
		Destroy(this);
	}
	
}
