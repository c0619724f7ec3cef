/*
 * A serializable record for one catalogue entry. The first group of fields is filled from the
 * server row; the last three, along with _mostRecent, are set by AppCatalogue during a merge.
 */
using System;
using UnityEngine;

[Serializable]
public class CatalogueData
{
    public int _releasedNumber;
    public int _popularity;
    /// <summary>
    /// Set during the merge for the entry at index 0 only; it is not read from the server.
    /// </summary>
    public bool _mostRecent;
    public string _title;
    public string _description;
    public int _year;
    public int _month;
    public int _day;
    public string _url;
    /// <summary>
    /// Used both as the package name for install checks and for launching, and as the key for
    /// matching old and new entries.
    /// </summary>
    public string _path;
    /// <summary>
    /// Encoded image bytes, which Slot_Catalogue decodes with Texture2D.LoadImage.
    /// </summary>
    public byte[] _icon;

    public bool _installed;
    public bool _newArrival;
    public bool _isCurrentPackage;
}
