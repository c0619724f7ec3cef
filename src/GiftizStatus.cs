/*
 * Campaign status for one package, built by ParseController from a server row and cached in
 * UserData.
 */
using System;
using UnityEngine;

[Serializable]
public class GiftizStatus
{
    public string _packageName;
    public bool   _onCampaign;
}
