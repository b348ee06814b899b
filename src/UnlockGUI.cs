/*
 * Describes an unlock rule: a GSUnlock joins its GSUnlockCondition entries with one AND or OR
 * operator and counts as unlocked once bought or once that combination holds. Each condition
 * compares a running total (playing time, aggregate score or duels won) with its Count and can
 * render localized text, which GetDescription joins into one sentence. GSUnlockComponent attaches
 * a rule and a buyout price to a scene object.
 */
using System;
using UnityEngine;

[Serializable]
public class GSUnlock
{
    public GSUnlockCondition[] Conditions;
    public GSConditionOperators Operator;
    public bool IsBought;
    public bool IsInitialized;

    public GSUnlock(GSUnlockCondition[] conditions, GSConditionOperators conditionOperator)
    {
        IsInitialized = true;
        Conditions = conditions;
        Operator = conditionOperator;
    }

    public bool IsUnlocked { get { return IsBought || IsUnlockedCheck(); } }

    /// <summary>
    /// Starts from the localized intro text and appends each condition's text, with "and" or "or"
    /// before every condition after the first; two AND conditions give "intro A and B", and an
    /// empty list gives only the intro.
    /// </summary>
    public string GetDescription()
    {
        string description = Localizator.Get(LocalizatorStrings.UnlockInitialDescription);

        var cnt = Conditions.Length;
        for (int i = 0; i < cnt; ++i)
        {
            if (i == 0)
            {
                description = description + string.Format(" {0}", Conditions[i].GetText());
            }
            else
            {
                description = description + string.Format(" {0} {1}", GetConditionOperatorString(), Conditions[i].GetText());
            }
        }

        return description;
    }

    private string GetConditionOperatorString()
    {
        if (Operator == GSConditionOperators.AND)
        {
            return "and";
        }
        else
        {
            return "or";
        }
    }

    /// <summary>
    /// AND needs every condition satisfied and is true for an empty list; OR needs any one and is
    /// false for an empty list.
    /// </summary>
    private bool IsUnlockedCheck()
    {
        switch (Operator)
        {
            case GSConditionOperators.AND:
                foreach (var cond in Conditions)
                {
                    if (!cond.IsSatisfied)
                    {
                        return false;
                    }
                }

                return true;
            case GSConditionOperators.OR:
                foreach (var cond in Conditions)
                {
                    if (cond.IsSatisfied)
                    {
                        return true;
                    }
                }

                return false;
            default:
                return false;
        }
    }
}

public class GSUnlockComponent : MonoBehaviour
{
    public GSUnlock Unlock;
    public int BuyoutPrice = -1;
}

[Serializable]
public class GSUnlockCondition
{
    public GSUnlockConditionTypes ConditionType;
    public int Count;

    public bool IsSatisfied { get { return IsSatisfiedCheck(); } }

    public string GetText()
    {
        switch (ConditionType)
        {
            case GSUnlockConditionTypes.ByPlayingTime:
                return string.Format(Localizator.Get(LocalizatorStrings.UnlockByTimeDescription), Count);
            case GSUnlockConditionTypes.ByScores:
                return string.Format(Localizator.Get(LocalizatorStrings.UnlockByScoresDescription), Count);
            case GSUnlockConditionTypes.ByDuelsWon:
                return string.Format(Localizator.Get(LocalizatorStrings.UnlockByDuelsDescription), Count);
            default:
                return string.Empty;
        }
    }

    private bool IsSatisfiedCheck()
    {
        switch (ConditionType)
        {
            case GSUnlockConditionTypes.ByPlayingTime:
                // Count is scaled by 60 before the comparison, so Count = 5 needs PlayingTime of
                // at least 300.
                return GSApp.PlayingTime >= Count * 60;
            case GSUnlockConditionTypes.ByScores:
                return ProductInfo.Instance.CalculateScores() >= Count;
            case GSUnlockConditionTypes.ByDuelsWon:
                return GSApp.DuelsWon >= Count;
            default:
                return false;
        }
    }
}
