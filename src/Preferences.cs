public class Preferences
{
    public static Preferences Instance = new Preferences();

    // Stays 0 until the ads are bought.
    public int RemoveAds;
}
