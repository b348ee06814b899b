/*
 * Runs the coroutines behind Social. One gates an action on a connectivity check, and the other
 * collects friend ids from several networks within a time limit. A failed check is reported
 * through a static event, not through the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialMonoBehaviour : MonoBehaviour
{
	public static event Action OnConnectionCheckFail = delegate {};
	

	/// <summary>
	/// Stopping the coroutine by name before starting it means a new request cancels any pending
	/// check, so only the latest callback can run.
	/// </summary>
	public void Try(Action callback)
	{
		StopCoroutine("C_ConnectionChecker");
		StartCoroutine("C_ConnectionChecker", callback);
	}


	public void GetFriendIds(ISocialGameNetwork[] networks, Action<string[]> callback)
	{
		StartCoroutine(C_GetFriendIds(networks, callback));
	}


    IEnumerator C_GetFriendIds(ISocialGameNetwork[] networks, Action<string[]> callback)
    {
        var friendsIds = new List<string>();

        float startTime = Time.time;
        int counter = 0;

        foreach (var network in networks)
        {
            if (network.IsSignedIn)
            {
                network.GetFriendsId((ids) =>
                {
                    friendsIds.AddRange(ids);
                    counter++;
                });
            }
            else
            {
                counter++;
            }
        }

        // Polls every half second until each network has answered or six seconds have passed; a
        // network that never calls back leaves the result partial.
        while (counter != networks.Length && Time.time - startTime < 6F)
        {
            yield return new WaitForSeconds(0.5F);
        }

        callback(friendsIds.ToArray());
    }



    IEnumerator C_ConnectionChecker(Action callback)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnConnectionCheckFail();
        }
        else
        {
            // Elapsed frame time is used as the ping timer; past three seconds the check fails and
            // the callback is never run.
            float pingingTime = 0F;
            float maxPingingTime = 3F;

            Ping ping = new Ping("8.8.8.8");

            while (!ping.isDone)
            {
                pingingTime += Time.deltaTime;

                if (pingingTime > maxPingingTime)
                {
                    OnConnectionCheckFail();
                    yield break;
                }
                yield return null;
            }

            if (pingingTime > maxPingingTime)
            {
                OnConnectionCheckFail();
            }
            else
            {
                callback();
            }
        }
    }
}
