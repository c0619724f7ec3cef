// Stand-in for the Giftiz reward campaign SDK: the button state goes OFF until the status is asked
// for, Default then, BadgeOn after a completed mission, and back to Default when the button is
// clicked. Each call is printed.
using System;

public enum GiftizButtonState { OFF, Default, BadgeOn, BadgeOnText }

public static class GiftizBinding
{
    public static GiftizButtonState giftizButtonState = GiftizButtonState.OFF;

    public static void onPause() { Console.WriteLine("[Giftiz] onPause"); }
    public static void onResume() { Console.WriteLine("[Giftiz] onResume"); }

    public static void getButtonStatus()
    {
        Console.WriteLine("[Giftiz] getButtonStatus");
        if (giftizButtonState == GiftizButtonState.OFF) giftizButtonState = GiftizButtonState.Default;
    }

    public static void missionComplete()
    {
        Console.WriteLine("[Giftiz] missionComplete");
        giftizButtonState = GiftizButtonState.BadgeOn;
    }

    public static void buttonClicked()
    {
        Console.WriteLine("[Giftiz] buttonClicked");
        giftizButtonState = GiftizButtonState.Default;
    }
}
