/*
 * An attack handler that adds nothing to the base AttackHandler.
 */
using WelreNo;

public class RangeOnlyAttackHandler : AttackHandler
{
}
