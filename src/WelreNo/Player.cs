namespace WelreNo
{
    /// <summary>
    /// Index of a player's selection group in GameManager.selectionsUnits.
    /// </summary>
    public enum Player
    {
        Human = 0,
    }
}
