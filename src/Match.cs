/*
 * Match holds one lobby's id, visibility, in-progress and full flags and its player objects,
 * starting with the creator. ToGuid hashes an id string with MD5. The 16-byte digest fits Guid's
 * byte constructor, so equal strings always give the same Guid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using Mirror;

[Serializable]
public class Match : NetworkBehaviour
{
    public string Id;
    public bool PublicMatch;
    public bool InMatch;
    public bool MatchFull;
    public List<GameObject> Players = new List<GameObject>();
    public Match(string id, GameObject player, bool publicMatch)
    {
        MatchFull = false;
        InMatch = false;

        Id = id;
        PublicMatch = publicMatch;
        Players.Add(player);
    }
    public Match()
    { }
}

public static class MatchExtension
{
    public static Guid ToGuid(this string id)
    {
        MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
        byte[] inputBytes = Encoding.Default.GetBytes(id);
        byte[] hashBytes = provider.ComputeHash(inputBytes);

        return new Guid(hashBytes);
    }
}
