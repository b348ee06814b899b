/*
 * Builds a race track at start-up by chaining 18 prefab pieces end to end from the generator's
 * position. TrackGen places each piece at the current begin point, then moves begin to that
 * piece's stopCube, so the next piece starts where the last one ends. The prefab used for each
 * kind comes from ArrayUtils.RandomItem on the matching array, and every piece keeps the identity
 * rotation.
 */
using UnityEngine;

public class GenStart : MonoBehaviour {
	
	/// <summary>
	/// Each array holds prefabs of one kind of piece; a piece's stopCube marks where the following
	/// piece attaches.
	/// </summary>
	public Element[] startElements;
	public Element[] checkPointElements;
	public Element[] elementElements;
	public Element[] wallElements;
	public Element[] highElements;
	public Element[] jumpElements;
	public Element[] finishElements;
	private Transform _transform;
	
	public int numberStart;
	public int numberCheck;
	public int numberWall;
	public int numberElement;
	public int numberHigh;
	public int numberJump;
	public int numberFinish;
	private Transform begin;
	
	// Use this for initialization
	void Start () {
		// These counts are set here, replacing any inspector values. TrackGen does not read them,
		// because its order and counts are written out line by line.
		numberStart = 1;
		numberCheck = 3;
		numberWall = 3;
		numberHigh = 3;
		numberJump = 2;
		numberFinish = 1;
		numberElement = 3;
		_transform = transform;
		// begin starts as the generator's own transform, so the first piece sits at the
		// generator's position.
		begin = _transform;
		TrackGen();
	}
	
	/// <summary>
	/// The order is start, element, wall, element, checkpoint, element, jump, finish, element,
	/// checkpoint, element, wall, element, wall, element, high, element, element, which makes nine
	/// plain elements. Each line depends on the previous piece's stopCube, so reordering lines
	/// changes the track's layout, not just which piece types appear.
	/// </summary>
	void TrackGen(){
		Element startElem = Instantiate(ArrayUtils.RandomItem(startElements), begin.position ,Quaternion.identity) as Element;
			begin = startElem.stopCube;
		Element Elem1 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem1.stopCube;
		Element wallElem1 = Instantiate(ArrayUtils.RandomItem(wallElements), begin.position, Quaternion.identity) as Element;
			begin = wallElem1.stopCube;
		Element Elem2 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem2.stopCube;
		Element checkElem1 = Instantiate(ArrayUtils.RandomItem(checkPointElements), begin.position, Quaternion.identity) as Element;
			begin = checkElem1.stopCube;
		Element Elem3 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem3.stopCube;
		Element jumpElem1 = Instantiate(ArrayUtils.RandomItem(jumpElements), begin.position, Quaternion.identity) as Element;
			begin = jumpElem1.stopCube;
		Element finishElem = Instantiate(ArrayUtils.RandomItem(finishElements), begin.position, Quaternion.identity) as Element;
			begin = finishElem.stopCube;
		Element Elem5 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem5.stopCube;
		Element checkElem2 = Instantiate(ArrayUtils.RandomItem(checkPointElements), begin.position, Quaternion.identity) as Element;
			begin = checkElem2.stopCube;
		Element Elem6 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem6.stopCube;
		Element wallElem2 = Instantiate(ArrayUtils.RandomItem(wallElements), begin.position, Quaternion.identity) as Element;
			begin = wallElem2.stopCube;
		Element Elem7 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem7.stopCube;
		Element wallElem3 = Instantiate(ArrayUtils.RandomItem(wallElements), begin.position, Quaternion.identity) as Element;
			begin = wallElem3.stopCube;
		Element Elem8 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem8.stopCube;
		Element highElem1 = Instantiate(ArrayUtils.RandomItem(highElements), begin.position, Quaternion.identity) as Element;
			begin = highElem1.stopCube;
		Element Elem9 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem9.stopCube;
		Element Elem10 = Instantiate(ArrayUtils.RandomItem(elementElements), begin.position, Quaternion.identity) as Element;
			begin = Elem10.stopCube;
	}
}
