/*
 * The rider as it is dressed: one worn copy of a GSRiderPart per group, placed under this object.
 * config names the worn parts joined by '|', in the order they were first put on, so a config
 * from GSApp.Character keeps its slots (shoes, gloves, helmet, body, legs); trying on a part
 * replaces the part of its group in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSCharacter : MonoBehaviour
{
	public string config = string.Empty;

	private List<GSRiderPart> parts = new List<GSRiderPart>();

	/// <summary>
	/// Setting takes off every part and puts on the named ones; a name with no part is skipped.
	/// </summary>
	public string Config
	{
		get { return this.config; }
		set
		{
			foreach (GSRiderPart part in this.parts)
			{
				Destroy(part.gameObject);
			}
			this.parts.Clear();
			this.config = string.Empty;

			foreach (string name in value.Split('|'))
			{
				GSRiderPart part = Resources.Load("RiderParts/" + name, typeof(GSRiderPart)) as GSRiderPart;
				if (part)
				{
					this.AddPart(part);
				}
			}
		}
	}

	public GSRiderPart[] GetParts()
	{
		return this.parts.ToArray();
	}

	public void AddPart(GSRiderPart part)
	{
		GSRiderPart worn = part.gameObject.Clone().GetComponent<GSRiderPart>();
		worn.transform.MoveToFather(this.transform);

		int index = this.parts.FindIndex(p => p.group == part.group);
		if (index < 0)
		{
			this.parts.Add(worn);
		}
		else
		{
			Destroy(this.parts[index].gameObject);
			this.parts[index] = worn;
		}

		this.config = string.Join("|", this.parts.ConvertAll(p => p.gameObject.name).ToArray());
	}
}
