// A plain stand-in for the Kongregate portal's API: no portal is here, so it is never connected,
// and each submitted statistic is printed as "kongregate: <name> <value>".
public static class Kongregate
{
	public static bool isConnected
	{
		get { return false; }
	}

	public static void SubmitStat(string name, int value)
	{
		UnityEngine.Engine.Print("kongregate: " + name + " " + value);
	}
}
