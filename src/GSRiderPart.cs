/*
 * A piece of rider gear, a prefab in Resources/RiderParts named as the part (Helmet_1, Body_14):
 * its group, title, price and shop icon. The rider wears one part of each group (GSCharacter).
 * Ownership is the part's name among the profile's items; a free part is always owned. A
 * GSUnlockComponent on the same prefab locks the part until its goals are met or bought out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GSRiderPart : MonoBehaviour
{
	public enum Group
	{
		Head,
		Body,
		Arm,
		Leg,
		Foot
	}

	public Group group;
	public string title;
	public int price;
	public Texture icon;

	/// <summary>
	/// What selling a bought part gives back: half its price.
	/// </summary>
	public int BackPrice
	{
		get { return this.price / 2; }
	}

	/// <summary>
	/// The profile keeps no way to drop an item, so setting false changes nothing.
	/// </summary>
	public bool IsBought
	{
		get { return this.price <= 0 || GSApp.UserProfile.Items.Contains(this.gameObject.name); }
		set
		{
			if (value)
			{
				GSApp.UserProfile.AddItem(this.gameObject.name);
			}
		}
	}

	/// <summary>
	/// True when the part is in the saved outfit (GSApp.Character), not just tried on.
	/// </summary>
	public bool IsWeared
	{
		get { return Array.IndexOf(GSApp.CharacterParts, this.gameObject.name) != -1; }
	}

	public GSUnlockComponent UnlockComponent
	{
		get { return this.GetComponent<GSUnlockComponent>(); }
	}

	public bool CanBuy()
	{
		return !this.IsBought;
	}

	public bool CanSell()
	{
		return this.IsBought && !this.IsWeared;
	}

	/// <summary>
	/// The shop's copy of this part (the prefab), for a part worn by a GSCharacter.
	/// </summary>
	public GSRiderPart GetUIPart()
	{
		return Resources.Load("RiderParts/" + this.gameObject.name, typeof(GSRiderPart)) as GSRiderPart;
	}

	/// <summary>
	/// The parts of one group, in the order of their names.
	/// </summary>
	public static GSRiderPart[] LoadParts(Group group)
	{
		List<GSRiderPart> parts = new List<GSRiderPart>();
		foreach (GSRiderPart part in Resources.LoadAll("RiderParts", typeof(GSRiderPart)))
		{
			if (part.group == group)
			{
				parts.Add(part);
			}
		}
		return parts.ToArray();
	}
}
