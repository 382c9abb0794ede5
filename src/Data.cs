/*
 * Shapes for server responses read with Newtonsoft.Json. Every field is a string, so callers
 * convert code and counts with int.Parse.
 */
using System.Collections.Generic;
using UnityEngine;
public class HData
{
    public string name
    {
        get; set;
    }
    public string grade
    {
        get; set;
    }
    public string coin
    {
        get; set;
    }
    public string a_type
    {
        get; set;
    }
    public string id
    {
        get; set;
    }
   
 
}
/// <summary>
/// Instance is a separate, lazily created object. Objects returned by JsonConvert.DeserializeObject
/// are new and are not stored in it.
/// </summary>
public class Basedata
{
    private static Basedata _instance;
    public static Basedata Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Basedata();
            }
            return _instance;
        }
    }
    public string code
    {
        get; set;
    }
    public string msg
    {
        get; set;
    }
}
/// <summary>
/// data holds one HData row per entry, and code and msg come from the same response.
/// </summary>
public class HandBookdata
{
    private static HandBookdata _instance;
    public static HandBookdata Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HandBookdata();
            }
            return _instance;
        }
    }
    public string code
    {
        get; set;
    }
    public string msg
    {
        get; set;
    }
    public List<HData> data
    {
        get;set;
    }
}
