/// <summary>
/// Mutable user record; only the access token is set at construction.
/// </summary>
public class SocialUserInfo
{
	public string Id;
	public string AccessToken;
	public string Name;
	public string AvatarURI;



	public SocialUserInfo(string accessToken)
	{
		AccessToken = accessToken;
	}
}
