// Stand-in for the ad SDK's binding: no ad network, it prints a line where an ad would show.
public static class AdBuddizBinding
{
    public static void init() { }
    public static void showAd() => Console.WriteLine("ad shown");
}
