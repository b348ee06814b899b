/*
 * Serializable record of one country string and an array of network names, filled through a
 * constructor or the setters and read back through the getters.
 */
using System;

[Serializable]
public class AdInfo
{
    private string country;
    private string[] networks;

    public AdInfo(string countryFromFile)
    {
        this.country = countryFromFile;
    }

    public AdInfo()
    {
        
    }

    public void SetCountry(string countryFromFile)
    {
        this.country = countryFromFile;
    }
   
    public void SetNetworks(string[] networksFromFile)
    {
        // Copies element by element, so later changes to the caller's array don't reach the stored
        // one; GetNetworks returns null until this has run.
        this.networks = new string[networksFromFile.Length];
        for (int i= 0 ; i < networksFromFile.Length; i++)
        {
            this.networks[i] = networksFromFile[i];
        }
    }

    public string GetCountry()
    {
        return country;
    }

    public string[] GetNetworks()
    {
        return networks;
    }
}
