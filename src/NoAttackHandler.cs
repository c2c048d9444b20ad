/*
 * An attack handler that adds nothing to the base AttackHandler.
 */
using WelreNo;

public class NoAttackHandler : AttackHandler
{
}
