/*
 * How my weight compares with an enemy's, as StrengthDifferenceMaster ranks it.
 */
public enum StrengthDifferenceType
{
	AlwaysLose,
	MaybeLose,
	MaybeWin,
	AlwaysWin,
}
