// Stand-in for UnbiasedTime (outside code), the clock that a player can't set back: here the machine's clock.
using System;

public class UnbiasedTime {
	public static UnbiasedTime Instance = new UnbiasedTime();
	public DateTime Now() => DateTime.Now;
}
