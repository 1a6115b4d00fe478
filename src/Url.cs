using UnityEngine;

/// <summary>
/// Web requests for the menu. GET starts the request and hands back its WWW to be polled.
/// </summary>
public class Url : MonoBehaviour
{
    public WWW GET(string url)
    {
        return new WWW(url);
    }
}
