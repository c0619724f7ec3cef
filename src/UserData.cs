/*
 * Keeps five saved sections in memory, each read once by Load and written back whole whenever a
 * property sets a value in it. The file name is the section's type name plus ".dat", for example
 * SaveData_Setting.dat. _IsTutorialCleared and _OnSound share the setting section, so setting
 * either one rewrites both values. Every getter reads a loaded section, so reading any property
 * before Load throws a NullReferenceException.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The saved state, one file per SaveData section under AppConfig._DataPath_Internal. Load reads
/// every section, and each property writes its section back when it is set.
/// </summary>
public static class UserData
{
    private static SaveData_Setting _setting;
    private static SaveData_Progress _progress;
    private static SaveData_PlayStatus _playStatus;
    private static SaveData_Catalogue _catalogue;
    private static SaveData_GiftizStatus _giftizStatus;

    /// <summary>
    /// AppConfig.Initialize must run first. A section whose file is missing starts fresh.
    /// </summary>
    public static void Load()
    {
        _setting = Load<SaveData_Setting>();
        _progress = Load<SaveData_Progress>();
        _playStatus = Load<SaveData_PlayStatus>();
        _catalogue = Load<SaveData_Catalogue>();
        _giftizStatus = Load<SaveData_GiftizStatus>();
    }

    /// <summary>
    /// Null when no run is left to continue.
    /// </summary>
    public static PlayStatus _PlayStatus
    {
        get { return _playStatus._Status; }
        set
        {
            _playStatus._Status = value;
            Save(_playStatus);
        }
    }

    public static List<CatalogueData> _CatalogueData_List
    {
        get { return _catalogue._catalogueData_List; }
        set
        {
            _catalogue._catalogueData_List = value;
            Save(_catalogue);
        }
    }

    public static GiftizStatus _GiftizStatus
    {
        get { return _giftizStatus._Status; }
        set
        {
            _giftizStatus._Status = value;
            Save(_giftizStatus);
        }
    }

    public static bool _IsTutorialCleared
    {
        get { return _setting._tutorialPlayed; }
        set
        {
            _setting._tutorialPlayed = value;
            Save(_setting);
        }
    }

    public static bool _OnSound
    {
        get { return _setting._onSound; }
        set
        {
            _setting._onSound = value;
            Save(_setting);
        }
    }

    public static int _Score_Best
    {
        get { return _progress._score_Best; }
        set
        {
            _progress._score_Best = value;
            Save(_progress);
        }
    }

    private static string GetPath<T>()
    {
        // The name is joined on as plain text, so the data path must already end with a separator
        // for the file to land inside that folder.
        return AppConfig._DataPath_Internal + typeof(T).Name + ".dat";
    }

    private static T Load<T>() where T : SaveData, new()
    {
        string path = GetPath<T>();

        if (!File.Exists(path))
        {
            // A fresh section takes whatever defaults its parameterless constructor gives, and
            // nothing is written until one of its properties is set.
            return new T();
        }

        using (FileStream stream = File.OpenRead(path))
        {
            // Neither step is caught here: a file holding another type makes the cast throw
            // InvalidCastException, and a damaged file makes Deserialize throw, which stops Load.
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }

    private static void Save<T>(T data) where T : SaveData
    {
        // CreateDirectory returns without change when the folder already exists, so every save can
        // call it before writing.
        Directory.CreateDirectory(AppConfig._DataPath_Internal);

        // File.Create truncates an existing file, so each set replaces the whole section on disk,
        // not only the changed value.
        using (FileStream stream = File.Create(GetPath<T>()))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }
}
