/*
 * A data record of a checkpoint's level, position, coins, timing, bonus, camera position and
 * recorded frames.
 */
using UnityEngine;

public class GSCheckpointData {
	
	public string level;
	
	public Vector3 checkpointPosition;
	
	public int coins;
	public float distanceTime;
	public GSBonusPositions distanceBonus;
	public Vector3 cameraPosition;
	public GSFrame[] record;
}
