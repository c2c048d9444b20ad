using System;

namespace WelreNo
{
    /// <summary>
    /// A team of GameManager.teams. A unit's team is a one-bit flag; allies is the mask of the team
    /// flags this team does not fight (GameManager sets the team's own bit).
    /// </summary>
    [Serializable]
    public class Team
    {
        public int allies;

        public bool IsAllied(int teamFlag)
        {
            return (this.allies & teamFlag) != 0;
        }
    }
}
