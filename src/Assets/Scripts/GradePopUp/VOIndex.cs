// The grade's voice lines: indexes into GameAudio.PlayVO (1-based), the praise lines at its end.
public enum VOIndex
{
    catGoodScore = 61,      // "Awesome"
    catBadScore = 64,       // "Good choice"
    catVeryGoodScore = 67,  // "Perfect"
    catNoScore = 68         // "Try more"
}
