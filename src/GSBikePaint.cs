/*
 * A paint prefab in Resources/BikePaints, named <bike>_<paint> (Bike1_Default, Bike1_Red): its
 * price, shop icon and the material GSBikePainter puts on the bike. Every bike has a free paint
 * named Default. Ownership is the paint's name among the profile's items; a free paint is always
 * owned. A GSUnlockComponent on the same prefab locks the paint until its goals are met or bought
 * out.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSBikePaint : MonoBehaviour
{
	public int Price;
	public Texture Icon;
	public Material PaintMaterial;

	public bool IsBought
	{
		get { return this.Price <= 0 || GSApp.UserProfile.Items.Contains(this.gameObject.name); }
		set
		{
			if (value)
			{
				GSApp.UserProfile.AddItem(this.gameObject.name);
			}
		}
	}

	public GSUnlockComponent UnlockComponent
	{
		get { return this.GetComponent<GSUnlockComponent>(); }
	}

	/// <summary>
	/// The paints of one bike, in the order of their names.
	/// </summary>
	public static List<GSBikePaint> LoadPaints(GSBike.BikeTypes bikeType)
	{
		List<GSBikePaint> paints = new List<GSBikePaint>();
		foreach (GSBikePaint paint in Resources.LoadAll("BikePaints", typeof(GSBikePaint)))
		{
			if (paint.gameObject.name.Split('_')[0] == bikeType.ToString())
			{
				paints.Add(paint);
			}
		}
		return paints;
	}

	public static GSBikePaint GetDefaultPaintForBike(GSBike bike)
	{
		return Resources.Load("BikePaints/" + GetDefaultPaintNameForBike(bike), typeof(GSBikePaint)) as GSBikePaint;
	}

	public static string GetDefaultPaintNameForBike(GSBike bike)
	{
		return GetDefaultPaintNameForBike(bike.BikeType.ToString());
	}

	/// <summary>
	/// Takes a bare bike name: "Bike2" gives "Bike2_Default".
	/// </summary>
	public static string GetDefaultPaintNameForBike(string bikeName)
	{
		return bikeName + "_Default";
	}
}
