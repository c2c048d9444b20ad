/*
 * Serializable holder for the requirement list that a SkillSuccessor must meet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNo.Conditions.SkillSuccessor
{
    [System.Serializable]
    public class SkillSuccessorConditionsValidator
    {
        public List<SkillSuccessorCondition> conditions;
    }
}
