/*
 * Each time any collider enters the trigger, a coroutine pitches the arm upward a fixed amount per
 * physics step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 트리거 콜라이더가 닿으면 주먹을 휘두르는 동작을 시작하는 클래스
/// </summary>
public class RumpTrigger : MonoBehaviour
{
	/// <summary>
	/// 휘두를 주먹의 Transform
	/// </summary>
	public Transform _armTrans;

	private void Start ()
	{
		// No GUI layout pass is needed, as this class has no OnGUI.
		useGUILayout = false;
	}
	
	/// <summary>
	/// 콜라이더 충돌체가 겹칠 때 1회 호출해서 주먹을 휘두르는 함수
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		// 주먹을 휘두르는 코루틴:
		StartCoroutine(ActiveArm());
	}

	/// <summary>
	/// 주먹을 휘두르는 코루틴
	/// </summary>
	private IEnumerator ActiveArm()
	{
		float speed = 1f;

		float elapsed = 0f;

		// 주먹 좌표체의 현재 회전각
		Vector3 armEulerAngles = _armTrans.eulerAngles;

		// 누적 시간이 0.58보다 작은 동안:
		while (elapsed < 0.58f)
		{
			// '주먹 좌표체의 Pitch(x축) 회전각' = '위쪽으로 진행했을 현재 회전각'
			armEulerAngles.x -= 150f * speed * Time.fixedDeltaTime;

			// With a 0.02 step, the loop runs about 29 times at 3 degrees each, turning roughly 87
			// degrees.
			elapsed += speed * Time.fixedDeltaTime;

			// 주먹 좌표체를 Pitch 방향으로 회전
			_armTrans.eulerAngles = armEulerAngles;

			// Waiting for FixedUpdate keeps each step matched to fixedDeltaTime.
			yield return new WaitForFixedUpdate();
		}
	}
}
