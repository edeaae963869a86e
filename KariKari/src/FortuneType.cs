/*
 * The reward of a lucky kibble; the values are the FortuneMaster Type column.
 */
public enum FortuneType
{
	Plus_KariKari = 0,
	Plus_KariKariLimit = 1,
	Plus_PlateLevel = 2,
	Plus_TapKariKari = 3,
}
