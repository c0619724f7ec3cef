/*
 * Keeps the app catalogue shown in the UI in step with a server list and the copy saved in
 * UserData. Initialize must run first, since it finds the scene instance and creates the shared
 * StringBuilder. LoadCatalogue then fetches the list, and its callback sets _IsLoaded.
 * RequestCatalogue or Refresh either merges right away or waits a frame at a time until that flag
 * is set. The merge, UpdateCatalogue, marks each entry as installed, current package, most recent
 * and new arrival, then writes the list back to UserData. CheckCatalogue clears the new-arrival
 * marks after the user has seen them.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class AppCatalogue : MonoBehaviour
{
    /// <summary>
    /// When true, LoadCatalogue sends no query, so _IsLoaded stays false and any pending Refresh
    /// keeps waiting.
    /// </summary>
    public static bool _OnDevelopment;

    /// <summary>
    /// Holds the UserData list from before the latest merge; entries are matched against it by
    /// _path.
    /// </summary>
    public List<CatalogueData> _oldDataList;
    /// <summary>
    /// Holds the server list, sorted by ReleasedNumber from highest to lowest; after a merge this
    /// same list object becomes UserData._CatalogueData_List.
    /// </summary>
    public List<CatalogueData> _newDataList;

    /// <summary>
    /// Shared by IsInstalled; it exists only after Initialize has run.
    /// </summary>
    private static StringBuilder _strBuilder;
    private static AppCatalogue _instance = null;

    public static bool _IsLoaded { get; private set; }
    public static bool _IsNewArrival { get; private set; }

    public static int _appCount_Total { get; private set; }
    public static int _appCount_Installed { get; private set; }

    public static void Initialize()
    {
        _strBuilder = new StringBuilder();

        // All static methods reach instance state through this, so the scene needs one
        // AppCatalogue before Initialize is called.
        _instance = FindObjectOfType<AppCatalogue>();

        _appCount_Installed = 0;
        _appCount_Total = 0;

        _IsLoaded = false;

        _instance._oldDataList = null;
        _instance._newDataList = null;
    }

    public static void LoadCatalogue()
    {
        if (!_OnDevelopment)
        {
            ParseController.LoadAppCatalogue(list =>
            {
                // Storing the list and setting the flag together is what releases WaitForLoaded.
                _instance._newDataList = list;
                _IsLoaded = true;
            });
        }
    }

    public static void RequestCatalogue(Action<List<CatalogueData>> callback)
    {
        Refresh(callback);
    }

    public static void Refresh(Action<List<CatalogueData>> callback)
    {
        if (!_IsLoaded)
        {
            // Drops any earlier pending wait, so only the most recent caller's callback fires once
            // loading ends.
            _instance.StopAllCoroutines();
            _instance.StartCoroutine(_instance.WaitForLoaded(callback));
        }
        else
        {
            _instance.UpdateCatalogue();

            if (callback != null)
            {
                callback(UserData._CatalogueData_List);
            }
        }
    }

    private IEnumerator WaitForLoaded(Action<List<CatalogueData>> callback)
    {
        while (!_IsLoaded)
        {
            yield return 0;
        }

        UpdateCatalogue();

        if (callback != null)
        {
            callback(UserData._CatalogueData_List);
        }
    }

    private void UpdateCatalogue()
    {
        _IsNewArrival = false;
        _appCount_Installed = 0;
        _appCount_Total = 0;

        _oldDataList = UserData._CatalogueData_List;

        CatalogueData newData, oldData;
        // Example: the new list is [A, B], A is not installed and was never saved before. A gets
        // _mostRecent and _newArrival set, B gets neither, _appCount_Total ends at 2 and
        // _IsNewArrival becomes true.
        for (int i = 0; i < _newDataList.Count; i++)
        {
            newData = _newDataList[i];
            oldData = GetCatalogueData(_oldDataList, newData);

            _appCount_Total++;

            if (IsInstalled(newData._path))
            {
                newData._installed = true;
                _appCount_Installed++;
            }
            else
            {
                newData._installed = false;
            }

            if (newData._path.Equals(AppConfig._PackageName))
            {
                newData._isCurrentPackage = true;
            }
            else
            {
                newData._isCurrentPackage = false;
            }

            // Index 0 is the highest ReleasedNumber, because the query sorts in descending order,
            // so only that entry can be most recent or a new arrival.
            if (i == 0)
            {
                newData._mostRecent = true;
                if (newData._installed)
                {
                    newData._newArrival = false;
                }
                else if (oldData == null)
                {
                    newData._newArrival = true;
                }
                else
                {
                    // Copying the saved flag means a mark already cleared by CheckCatalogue stays
                    // cleared, instead of being raised again on every merge.
                    newData._newArrival = oldData._newArrival;
                }
            }
            else
            {
                newData._mostRecent = false;
                newData._newArrival = false;
            }

            if (newData._newArrival)
            {
                _IsNewArrival = true;
            }
        }

        UserData._CatalogueData_List = _newDataList;

        _IsLoaded = true;
    }

    /// <summary>
    /// Treats a package as installed when a directory named /data/data/ plus the package name
    /// exists.
    /// </summary>
    private static bool IsInstalled(string package)
    {
        // Clears what the previous call left in the shared builder.
        _strBuilder.Remove(0, _strBuilder.Length);
        _strBuilder.Append("/data/data/");
        _strBuilder.Append(package);

        if (Directory.Exists(_strBuilder.ToString()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear search by _path; it returns the first match, or null when the entry is new.
    /// </summary>
    private static CatalogueData GetCatalogueData(List<CatalogueData> oldDataList, CatalogueData newData)
    {
        for (int i = 0; i < oldDataList.Count; i++)
        {
            if (newData._path.Equals(oldDataList[i]._path))
            {
                return oldDataList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Compares year, then month, then day. A date equal to AppConfig's release date counts as
    /// late, so the same year, month and day returns true.
    /// </summary>
    private static bool IsReleasedLate(CatalogueData data)
    {
        if (data._year > AppConfig._ReleasedDate_Year)
        {
            return true;
        }
        else if (data._year < AppConfig._ReleasedDate_Year)
        {
            return false;
        }

        if (data._month > AppConfig._ReleasedDate_Month)
        {
            return true;
        }
        else if (data._month < AppConfig._ReleasedDate_Month)
        {
            return false;
        }

        if (data._day >= AppConfig._ReleasedDate_Day)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears every saved new-arrival mark and writes the list back. UpdateCatalogue later copies
    /// these cleared flags forward.
    /// </summary>
    public static void CheckCatalogue()
    {
        List<CatalogueData> dataList = UserData._CatalogueData_List;
        for (int i = 0; i < dataList.Count; i++)
        {
            dataList[i]._newArrival = false;
        }

        _IsNewArrival = false;

        UserData._CatalogueData_List = dataList;
    }
}
