/*
 * A requirement that a unit holds a positive amount of one characteristic; applying it spends one
 * point. Only the 4-byte characteristic index is stored.
 */
using UnityEngine;

namespace WelreNo.Conditions.SkillSuccessor
{
    [System.Serializable]
    public class ConsummablePoint : SkillSuccessorCondition
    {
        public int characteristicIndex;
        public GameManager gm;

        public ConsummablePoint()
        {
            this.gm = Singleton<GameManager>.Instance;
            this.type = "WelreNo.Conditions.SkillSuccessor.ConsummablePoint";
        }

        public override byte[] Serialize()
        {
            byte[] d = System.BitConverter.GetBytes(this.characteristicIndex);
            if (!System.BitConverter.IsLittleEndian)
                System.Array.Reverse(d);
            return d;
        }

        public override void Unserialize(byte[] data)
        {
            // A null array or one shorter than 4 bytes throws, because nothing here catches the
            // exception.
            this.characteristicIndex = System.BitConverter.ToInt32(data, 0);
        }

        public override bool Check(Unit unit)
        {
            // Any positive value passes, and Apply then subtracts exactly one, so 3 becomes 2.
            return unit.metaData.characteristics[this.characteristicIndex] > 0.0f;
        }

        public override void Apply(Unit unit)
        {
            // UpgradeSkill calls this for each requirement when the skill is taken.
            unit.metaData.characteristics[this.characteristicIndex]--;
        }

        public override float GetInspectorHeight()
        {
            return 17.0f;
        }
    }
}
