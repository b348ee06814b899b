/*
 * Synthesizes engine sound for a bike. Update accumulates a throttle timer clamped to 0–5 seconds
 * and maps it to one of three gears. On each gear change it plays a clutch clip and swaps the
 * looping gear clip. Pitch eases toward a mix of gear progress, wheel speed and throttle. The
 * component destroys itself when sound is disabled or when it receives BecameShadow.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class GSEngine : MonoBehaviour {
	
	public Rigidbody wheel;
	
	public AudioClip[] gears, clutches, speedUp, clutchUp, clutchDown;
	
	private AudioSource engineSource, clutchSource;

	public bool throttle;
	
	private float time;

	private int currentGear = -1;
	
	private GSBike bike;
	
	private float throttleRandom;
	
	private const float minTime = 0.5f;
	
	protected void Start(){
		if (!Sfx.Enabled){
			Destroy(this);
			return;
		}
		engineSource = this.gameObject.AddComponent<AudioSource>();
		engineSource.loop = true;
		
		clutchSource = this.gameObject.AddComponent<AudioSource>();
		
		bike = this.GetComponent<GSBike>();
	}
	
	private void BecameShadow(){
		Destroy(this);
	}

	protected void Update(){
		if (bike){
			
			// The random jitter on the throttle is re-rolled once every 60 frames.
			if (Time.frameCount % 60 == 0){
				throttleRandom = UnityEngine.Random.Range(0.5f, 1.5f);
			}
			
			// Wheel speed is normalised so that an angular velocity of 60 rad/s or more counts as
			// 1.
			var speed = Mathf.Min(1, Mathf.Abs(wheel.angularVelocity.x) / 60);
			// For example, speed 0.5, throttle 1 and jitter 1 give Lerp(0.5, 1.5, 0.5) = 1.
			var throttle = Mathf.Lerp(0.5f, 1.5f, speed * bike.throttle) * throttleRandom;
			// The timer rises 1 per second under throttle, falls twice as fast at zero throttle,
			// and four times as fast below zero.
			if (bike.throttle > 0){
				time += Time.deltaTime;
			} else if (bike.throttle == 0){
				time -= Time.deltaTime * 2;
			} else {
				time -= Time.deltaTime * 4;
			}
			
			if (time < 0){
				time = 0;
			} else if (time > 5){
				time = 5;
			}
			
			var gear = 0;
			var left = 0f;
			var right = 1f;
			var shift = 1f;
			// For example, time 1.1 selects gear 1 with shift (1.1 − 0.2) / 1.8 = 0.5. In gear 2,
			// time can reach 5, so shift can reach 1.5.
			if (time < 0.2f){
				gear = 0;
				shift = 1;
			} else if (time < 2f){
				gear = 1;
				left = 0.2f;
				right = 2f;
				shift = (time - left) / (right - left);
			} else {
				gear = 2;
				left = 2f;
				right = 4f;
				shift = (time - left) / (right - left);
			}
			
			// With shift 0.5 and throttle 1, the target pitch is (0.75 + 2) / 3 ≈ 0.92.
			var engineValue = (Mathf.Lerp(0.5f, 1f, shift) + 2 * throttle) / 3;
			
			// currentGear starts at −1, so the first Update always starts the gear-0 loop.
			if (currentGear != gear){
				clutchSource.Stop();
				if (currentGear > gear){
					clutchSource.clip = clutchUp.RandomItem();
				} else {
					clutchSource.clip = clutchDown.RandomItem();
				}
				clutchSource.Play();
				
				currentGear = gear;
				
				engineSource.clip = gears[currentGear];
				engineSource.Play();
			}
			
			engineSource.pitch = Mathf.Lerp(engineSource.pitch, engineValue, Time.deltaTime * 2);
		}
	}
	
	private IEnumerator checkGear(){
		float currentVelocity = 0;
		float avs = 0;
		while (true){
			var angularVelocity = wheel.angularVelocity.magnitude;
			currentVelocity = Mathf.SmoothDamp(currentVelocity, angularVelocity, ref avs, 0.2f);
			yield return new WaitForEndOfFrame();
		}
	}
}
