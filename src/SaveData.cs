/*
 * Empty serializable base class that every save record type here derives from.
 */
using UnityEngine;

[System.Serializable]
public class SaveData {
}
