/*
 * Shows the reset confirmation. Preload reads the required level and the three collectible bonus
 * values from GameValueManager. Each enable builds two localized descriptions, replacing {level},
 * {sale}, {rate} and {tap} with those values. The reset and cancel buttons hand off to
 * ResetManager.ResetSequence and Back.
 */
using UnityEngine;

public class ResetPopUp : MISARENPopUp 
{
    public UILabel label;

    /// <summary>
    /// These defaults apply until Preload replaces them; merchRateBoost has no default and stays 0
    /// until then.
    /// </summary>
    private float levelRequired = 40;
    private float merchRateBoost;
    private float merchSaleBoost = 5;
    private float tapBoost = 5;

    public override void Preload ()
    {
        base.Preload ();
        // Parse in stuff
        merchRateBoost = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_MRATE);
        merchSaleBoost = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_MPRICE);
        tapBoost = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_TAP);
        levelRequired = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.RESET_LEVEL);
    }
    
    private void OnEnable()
    {
        string desc1 = ProcessDescription(Singleton<LocalizationManager>.instance.GetLocalization("RESET_DESC_1"));
        string desc2 = ProcessDescription(Singleton<LocalizationManager>.instance.GetLocalization("RESET_DESC_2"));

        label.text = string.Format("{0}\n\n{1}", desc1, desc2);
    }

    private string ProcessDescription(string desc)
    {
        // Values are formatted with float.ToString, so 5 appears as "5" and a fractional value
        // keeps its decimals; a placeholder that is absent from the text simply causes no change.
        return desc.Replace("{level}", levelRequired.ToString())
            .Replace("{sale}", merchSaleBoost.ToString())
            .Replace("{rate}", merchRateBoost.ToString())
            .Replace("{tap}", tapBoost.ToString());
    }

    public void OnReset()
    {
        Singleton<ResetManager>.instance.ResetSequence();
    }

    public void OnCancel()
    {
        Back();
    }
}
