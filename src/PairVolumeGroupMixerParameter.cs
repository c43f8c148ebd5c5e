/// <summary>
/// A volume group and the mixer parameter exposed for it.
/// </summary>
[System.Serializable]
public class PairVolumeGroupMixerParameter {
	public SaveSystem.VolumeSettingsInfo.EVolumeGroups m_eVolumeGroup;
	public string m_strMixerExposedParameter;
}
