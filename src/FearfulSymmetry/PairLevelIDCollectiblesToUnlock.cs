namespace FearfulSymmetry
{
    /// <summary>
    /// A level that unlocks once this many collectibles are possessed.
    /// </summary>
    [System.Serializable]
    public class PairLevelIDCollectiblesToUnlock
    {
        public ELevels m_eLevelID;
        public int m_iNumberOfCollectiblesRequired;
    }
}
