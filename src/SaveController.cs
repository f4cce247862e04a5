/*
 * Keeps the player's settings and progress in public fields and mirrors them to SaveSystem under
 * key names set in the Inspector. Awake publishes the component as instance and loads every value,
 * writing defaults first when the sensitivity key is absent. Other components then read and change
 * the fields directly. Nothing is written back until SaveAllDatas runs when the app loses focus,
 * pauses or quits, and it finishes with SaveSystem.SaveToDisk.
 */
using UnityEngine;


public class SaveController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, which Unity runs before Start on objects in the loaded scene, so Start
    /// methods elsewhere can read loaded values.
    /// </summary>
    public static SaveController instance;

    /// <summary>
    /// Storage keys, filled in the Inspector; each must differ from the others, because a shared
    /// key would make two values overwrite each other in SaveSystem.
    /// </summary>
    [Header("Names Save datas")]
    public string NameSettingsSensetivity;
    public string NameSettingsMusic;
    public string NameSettingsSounds;
    public string NameCurrentLevel;
    public string NameCurrentAttempsOnLevel;
    public string NameCountAttempsFor5Stars;
    public string NameCountAttempsFor4Stars;
    public string NameCountAttempsFor3Stars;
    public string NameCountAttempsFor2Stars;
    public string NameCountAttempsFor1Stars;
    public string NameIsCompleteTraining;
    public string NameIsGameReview;
    public string NameIsLogin;
    public string NameIsUnlockLevels;
    public string NameIsNotificationScheduled;
    public string NameStarsLevel1;
    public string NameStarsLevel2;
    public string NameStarsLevel3;
    public string NameStarsLevel4;
    public string NameStarsLevel5;
    public string NameStarsLevel6;
    public string NameStarsLevel7;
    public string NameAttemtsLevel1;
    public string NameAttemtsLevel2;
    public string NameAttemtsLevel3;
    public string NameAttemtsLevel4;
    public string NameAttemtsLevel5;
    public string NameAttemtsLevel6;
    public string NameAttemtsLevel7;

    /// <summary>
    /// Live values; other scripts change these during play, and they reach storage only through
    /// SaveAllDatas.
    /// </summary>
    [Header("Values Save datas")]
    [HideInInspector] public float ValueSettingsSensetivity;
    public float ValueSettingsMusic;
    public float ValueSettingsSounds;
    public int CurrentLevel;
    public int CurrentAttempsOnLevel;
    public int ValueCountEnergys;
    public float ValueTimeExit;
    public bool IsCompleteTraining;
    public bool IsGameReview;
    public bool IsLogin;
    public int CountAttempsFor5Stars;
    public int CountAttempsFor4Stars;
    public int CountAttempsFor3Stars;
    public int CountAttempsFor2Stars;
    public int CountAttempsFor1Stars;
    public int ValueStarsLevel1;
    public int ValueStarsLevel2;
    public int ValueStarsLevel3;
    public int ValueStarsLevel4;
    public int ValueStarsLevel5;
    public int ValueStarsLevel6;
    public int ValueStarsLevel7;
    /// <summary>
    /// Sum of the seven per-level star fields, computed only when loading; later changes to those
    /// fields do not update it, and it is never saved.
    /// </summary>
    public int ValueStarsAllLevels;
    public int ValueAttemptsLevel1;
    public int ValueAttemptsLevel2;
    public int ValueAttemptsLevel3;
    public int ValueAttemptsLevel4;
    public int ValueAttemptsLevel5;
    public int ValueAttemptsLevel6;
    public int ValueAttemptsLevel7;
    public bool IsUnlockLevels;
    public bool IsNotificationScheduled;

    private void Awake()
    {
        instance = this;

        // Loading here means the fields hold stored values before any Start reads them, including
        // PlayGamesController's check of IsLogin.
        InitializeDatasContinueGame();
    }

    /// <summary>
    /// Writes default values straight to SaveSystem and saves to disk, leaving the fields
    /// unchanged. Call InitializeDatasContinueGame afterward to pull the defaults into the fields;
    /// otherwise the next SaveAllDatas writes the old field values back.
    /// </summary>
    public void InitializeDatasStartGame()
    {
        // Sensitivity starts at 0.25 and both volumes at 1; every counter, star and attempt value
        // starts at 0 and every flag at false.
        SaveSystem.SetFloat(NameSettingsSensetivity, 0.25f);
        SaveSystem.SetFloat(NameSettingsMusic, 1);
        SaveSystem.SetFloat(NameSettingsSounds, 1);
        SaveSystem.SetInt(NameCurrentLevel, 0);
        SaveSystem.SetInt(NameCurrentAttempsOnLevel, 0);
        SaveSystem.SetBool(NameIsCompleteTraining, false);
        SaveSystem.SetBool(NameIsGameReview, false);
        SaveSystem.SetBool(NameIsLogin, false);
        SaveSystem.SetBool(NameIsUnlockLevels, false);
        SaveSystem.SetBool(NameIsNotificationScheduled, false);
        SaveSystem.SetInt(NameCountAttempsFor1Stars, 0);
        SaveSystem.SetInt(NameCountAttempsFor2Stars, 0);
        SaveSystem.SetInt(NameCountAttempsFor3Stars, 0);
        SaveSystem.SetInt(NameCountAttempsFor4Stars, 0);
        SaveSystem.SetInt(NameCountAttempsFor5Stars, 0);
        SaveSystem.SetInt(NameStarsLevel1, 0);
        SaveSystem.SetInt(NameStarsLevel2, 0);
        SaveSystem.SetInt(NameStarsLevel3, 0);
        SaveSystem.SetInt(NameStarsLevel4, 0);
        SaveSystem.SetInt(NameStarsLevel5, 0);
        SaveSystem.SetInt(NameStarsLevel6, 0);
        SaveSystem.SetInt(NameStarsLevel7, 0);
        SaveSystem.SetInt(NameAttemtsLevel1, 0);
        SaveSystem.SetInt(NameAttemtsLevel2, 0);
        SaveSystem.SetInt(NameAttemtsLevel3, 0);
        SaveSystem.SetInt(NameAttemtsLevel4, 0);
        SaveSystem.SetInt(NameAttemtsLevel5, 0);
        SaveSystem.SetInt(NameAttemtsLevel6, 0);
        SaveSystem.SetInt(NameAttemtsLevel7, 0);
        // Flushes the defaults at once, so a crash before the first SaveAllDatas still leaves the
        // keys present on the next launch.
        SaveSystem.SaveToDisk();
    }

    /// <summary>
    /// Reads every stored value into its field, then derives ValueStarsAllLevels.
    /// </summary>
    public void InitializeDatasContinueGame()
    {
        // The sensitivity key alone marks a first run; if it exists, the other keys are read
        // without a check, so a store holding only some keys is read as it is.
        if (!SaveSystem.HasKey(NameSettingsSensetivity)) InitializeDatasStartGame();

        ValueSettingsSensetivity = SaveSystem.GetFloat(NameSettingsSensetivity);
        ValueSettingsMusic = SaveSystem.GetFloat(NameSettingsMusic);
        ValueSettingsSounds = SaveSystem.GetFloat(NameSettingsSounds);
        CurrentLevel = SaveSystem.GetInt(NameCurrentLevel);
        CurrentAttempsOnLevel = SaveSystem.GetInt(NameCurrentAttempsOnLevel);
        IsCompleteTraining = SaveSystem.GetBool(NameIsCompleteTraining);
        IsGameReview = SaveSystem.GetBool(NameIsGameReview);
        IsLogin = SaveSystem.GetBool(NameIsLogin);
        IsUnlockLevels = SaveSystem.GetBool(NameIsUnlockLevels);
        IsNotificationScheduled = SaveSystem.GetBool(NameIsNotificationScheduled);
        CountAttempsFor1Stars = SaveSystem.GetInt(NameCountAttempsFor1Stars);
        CountAttempsFor2Stars = SaveSystem.GetInt(NameCountAttempsFor2Stars);
        CountAttempsFor3Stars = SaveSystem.GetInt(NameCountAttempsFor3Stars);
        CountAttempsFor4Stars = SaveSystem.GetInt(NameCountAttempsFor4Stars);
        CountAttempsFor5Stars = SaveSystem.GetInt(NameCountAttempsFor5Stars);
        ValueStarsLevel1 = SaveSystem.GetInt(NameStarsLevel1);
        ValueStarsLevel2 = SaveSystem.GetInt(NameStarsLevel2);
        ValueStarsLevel3 = SaveSystem.GetInt(NameStarsLevel3);
        ValueStarsLevel4 = SaveSystem.GetInt(NameStarsLevel4);
        ValueStarsLevel5 = SaveSystem.GetInt(NameStarsLevel5);
        ValueStarsLevel6 = SaveSystem.GetInt(NameStarsLevel6);
        ValueStarsLevel7 = SaveSystem.GetInt(NameStarsLevel7);
        ValueAttemptsLevel1 = SaveSystem.GetInt(NameAttemtsLevel1);
        ValueAttemptsLevel2 = SaveSystem.GetInt(NameAttemtsLevel2);
        ValueAttemptsLevel3 = SaveSystem.GetInt(NameAttemtsLevel3);
        ValueAttemptsLevel4 = SaveSystem.GetInt(NameAttemtsLevel4);
        ValueAttemptsLevel5 = SaveSystem.GetInt(NameAttemtsLevel5);
        ValueAttemptsLevel6 = SaveSystem.GetInt(NameAttemtsLevel6);
        ValueAttemptsLevel7 = SaveSystem.GetInt(NameAttemtsLevel7);
        // For example, stored stars of 3, 2 and 1 for the first three levels and 0 for the rest
        // give 6.
        ValueStarsAllLevels = ValueStarsLevel1 + ValueStarsLevel2 + ValueStarsLevel3 + ValueStarsLevel4 +
                              ValueStarsLevel5 + ValueStarsLevel6 + ValueStarsLevel7;
    }

    /// <summary>
    /// Writes each field that InitializeDatasContinueGame reads back to its key, then saves to
    /// disk; ValueStarsAllLevels is not written because it is derived on load.
    /// </summary>
    public void SaveAllDatas()
    {
        SaveSystem.SetFloat(NameSettingsSensetivity, ValueSettingsSensetivity);
        SaveSystem.SetFloat(NameSettingsMusic, ValueSettingsMusic);
        SaveSystem.SetFloat(NameSettingsSounds, ValueSettingsSounds);
        SaveSystem.SetInt(NameCurrentLevel, CurrentLevel);
        SaveSystem.SetInt(NameCurrentAttempsOnLevel, CurrentAttempsOnLevel);
        SaveSystem.SetBool(NameIsCompleteTraining, IsCompleteTraining);
        SaveSystem.SetBool(NameIsGameReview, IsGameReview);
        SaveSystem.SetBool(NameIsLogin, IsLogin);
        SaveSystem.SetBool(NameIsUnlockLevels, IsUnlockLevels);
        SaveSystem.SetBool(NameIsNotificationScheduled, IsNotificationScheduled);
        SaveSystem.SetInt(NameCountAttempsFor1Stars, CountAttempsFor1Stars);
        SaveSystem.SetInt(NameCountAttempsFor2Stars, CountAttempsFor2Stars);
        SaveSystem.SetInt(NameCountAttempsFor3Stars, CountAttempsFor3Stars);
        SaveSystem.SetInt(NameCountAttempsFor4Stars, CountAttempsFor4Stars);
        SaveSystem.SetInt(NameCountAttempsFor5Stars, CountAttempsFor5Stars);
        SaveSystem.SetInt(NameStarsLevel1, ValueStarsLevel1);
        SaveSystem.SetInt(NameStarsLevel2, ValueStarsLevel2);
        SaveSystem.SetInt(NameStarsLevel3, ValueStarsLevel3);
        SaveSystem.SetInt(NameStarsLevel4, ValueStarsLevel4);
        SaveSystem.SetInt(NameStarsLevel5, ValueStarsLevel5);
        SaveSystem.SetInt(NameStarsLevel6, ValueStarsLevel6);
        SaveSystem.SetInt(NameStarsLevel7, ValueStarsLevel7);
        SaveSystem.SetInt(NameAttemtsLevel1, ValueAttemptsLevel1);
        SaveSystem.SetInt(NameAttemtsLevel2, ValueAttemptsLevel2);
        SaveSystem.SetInt(NameAttemtsLevel3, ValueAttemptsLevel3);
        SaveSystem.SetInt(NameAttemtsLevel4, ValueAttemptsLevel4);
        SaveSystem.SetInt(NameAttemtsLevel5, ValueAttemptsLevel5);
        SaveSystem.SetInt(NameAttemtsLevel6, ValueAttemptsLevel6);
        SaveSystem.SetInt(NameAttemtsLevel7, ValueAttemptsLevel7);
        SaveSystem.SaveToDisk();
    }

    /// <summary>
    /// Losing focus saves, so progress reaches disk when the player switches away.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus) SaveAllDatas();
    }

    /// <summary>
    /// Pausing also saves; when focus loss and pause both fire, the same values are written twice.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause) SaveAllDatas();
    }

    /// <summary>
    /// Quitting saves a final time.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveAllDatas();
    }
}
