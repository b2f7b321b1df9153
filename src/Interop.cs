/*
 * Exposes static events that other code can subscribe to, plus methods that raise each event with
 * a null sender and null arguments.
 */
using System;

public static class Interop {
    public static event EventHandler AdDuplexEnabled;
	
    public static event EventHandler AdDuplexDisabled;
	
    public static event EventHandler showFullScreen;
	
    public static void EnableFullScreen()
    {
        // Copies the delegate first so that an unsubscribe between the null check and the call
        // cannot leave it null.
        var handler = showFullScreen;
        if (handler != null)
        {
            handler(null, null);
        }
    }
    public static void DisableAdDuplex()
    {
        var handler = AdDuplexDisabled;
        if (handler != null)
        {
            handler(null, null);
        }
    }

    public static void EnableAdDuplex()
    {
        var handler = AdDuplexEnabled;
        if (handler != null)
        {
            handler(null, null);
        }
    }
}
