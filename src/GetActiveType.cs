/*
 * Holds the reply that says which activity to show. floorCollider parses data.type as an int and
 * passes it to ShowActiveType, which opens a window only for 3 or 4.
 */
using UnityEngine;

public class GetActiveTypeInfoData
{
    public string type { get; set; }
}

public class GetActiveTypeInfo
{
    private static GetActiveTypeInfo _instance;

    public static GetActiveTypeInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetActiveTypeInfo();
            }
            return _instance;
        }
    }

    public string code { get; set; }
    public string msg { get; set; }
    public GetActiveTypeInfoData data { get; set; }
}
