/*
 * Sets Starter on every listed car whenever a collider not on the Const.Land layer enters; repeat
 * entries just set it again.
 */
using UnityEngine;

public class StartCar : MonoBehaviour {
	
	public CarActive[] cars;
	
	void OnTriggerEnter(Collider other){
		if(cars.Length > 0 && other.gameObject.layer!=Const.Land){
			foreach(CarActive car in cars){
				car.Starter=true;
			} 
		}
	}
}
