/*
 * While enabled, it listens on the Messenger for bike deaths, collected bonuses, finish points and
 * forced level exits. Deaths are counted and bonus positions are ORed into one flag set. A finish
 * point or forced exit reports the level end with completed true or false, along with those
 * tallies, and then resets them for the next run. Start opens the analytics session and
 * application quit closes it.
 */
using UnityEngine;

public class GAController : MonoBehaviour 
{
	private int deathCount = 0;
	private GSBonusPositions stars = GSBonusPositions.None;

	void Start()
	{
		GALocal.Start();
	}

	void OnApplicationQuit()
	{
		GALocal.End();
	}

	void OnEnable()
	{
		Messenger.AddListener("OnForceLevelExit", OnExit);
		Messenger<GSFinishPoint>.AddListener("FinishPoint", OnFinishPoint);
		Messenger<GSBonus>.AddListener("OnBonus", OnBonus);
		Messenger<GSBike>.AddListener("BikeDied", OnBikeDied);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("OnForceLevelExit", OnExit);
		Messenger<GSFinishPoint>.RemoveListener("FinishPoint", OnFinishPoint);
		Messenger<GSBonus>.RemoveListener("OnBonus", OnBonus);
		Messenger<GSBike>.RemoveListener("BikeDied", OnBikeDied);
	}
	
	void OnExit()
	{
		GALocal.LevelEndInfoCommit(false, UI.CurrentLevel.Title, deathCount, stars.GetFlagsCount());
		ClearValues();		
	}
	
	void OnFinishPoint(GSFinishPoint dummy)
	{
		GALocal.LevelEndInfoCommit(true, UI.CurrentLevel.Title, deathCount, stars.GetFlagsCount());
		ClearValues();
	}
	
	void OnBonus(GSBonus bonus)
	{
		// A bitwise OR means collecting the same bonus position twice sets no new flag.
		stars |= bonus.Position;
	}
	
	void OnBikeDied(GSBike dummy)
	{
		deathCount++;
	}
	
	private void ClearValues()
	{
		deathCount = 0;
		stars = GSBonusPositions.None;
	}
}
