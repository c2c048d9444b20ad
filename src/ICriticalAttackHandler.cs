/*
 * Declares settable critical chance and critical bonus StatModifier properties.
 */
using WelreNo;

interface ICriticalAttackHandler
{
	StatModifier getCriticalChance { get; set; }
	StatModifier getCriticalBonus { get; set; }
}
