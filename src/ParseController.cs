/*
 * Reads the server classes through the Parse SDK and maps the rows to GiftizStatus and
 * CatalogueData. Each result goes to the caller through a callback given to the query task's
 * ContinueWith.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class ParseController : MonoBehaviour
{
    public static void Initialize()
    {

    }

    /// <summary>
    /// Scans every campaign row and keeps the last one whose PackageName equals
    /// AppConfig._PackageName. When no row matches, the callback gets null.
    /// </summary>
    public static void LoadGiftizStatus(Action<GiftizStatus> successCallback)
    {
        ParseQuery<ParseObject> query = ParseObject.GetQuery("GiftizCampaign");
        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> result = t.Result;

            GiftizStatus status = null;

            foreach (var po in result)
            {
                if (po.Get<string>("PackageName").CompareTo(AppConfig._PackageName) == 0)
                {
                    status = new GiftizStatus();
                    status._packageName = po.Get<string>("PackageName");
                    status._onCampaign = po.Get<bool>("Status");
                }
            }

            if (successCallback != null)
            {
                successCallback(status);
            }
        });
    }

    /// <summary>
    /// Results come sorted by ReleasedNumber from highest to lowest; AppCatalogue depends on index
    /// 0 being the newest entry.
    /// </summary>
    public static void LoadAppCatalogue(Action<List<CatalogueData>> successCallback)
    {
        List<CatalogueData> catalogue = null;

        ParseQuery<ParseObject> query = ParseObject.GetQuery("AppCatalogue").OrderByDescending("ReleasedNumber");

        query.FindAsync().ContinueWith(t =>
        {
            IEnumerable<ParseObject> result = t.Result;

            catalogue = new List<CatalogueData>();

            foreach (var po in result)
            {
                CatalogueData data = Parse_CatalogueData(po);
                catalogue.Add(data);
            }

            if (successCallback != null)
            {
                successCallback(catalogue);
            }
        });
    }

    /// <summary>
    /// Copies the server columns; the installed, new-arrival, current-package and most-recent flags
    /// keep their default false until AppCatalogue merges the list.
    /// </summary>
    private static CatalogueData Parse_CatalogueData(ParseObject po)
    {
        return new CatalogueData
        {
            _releasedNumber = po.Get<int>("ReleasedNumber"),
            _popularity = po.Get<int>("Popularity"),
            _title = po.Get<string>("Title"),
            _description = po.Get<string>("Description"),
            _year = po.Get<int>("Year"),
            _month = po.Get<int>("Month"),
            _day = po.Get<int>("Day"),
            _url = po.Get<string>("URL"),
            _path = po.Get<string>("Path"),
            _icon = po.Get<byte[]>("Icon")
        };
    }
}
