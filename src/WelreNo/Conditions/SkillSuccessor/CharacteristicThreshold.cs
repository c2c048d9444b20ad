/*
 * A skill successor requirement that is met when a unit's characteristic at the chosen index is at
 * least the threshold. The two fields are stored as an 8-byte record, which RecastValidator reads
 * back through Unserialize.
 */
using UnityEngine;

namespace WelreNo.Conditions.SkillSuccessor
{
    [System.Serializable]
    public class CharacteristicThreshold : SkillSuccessorCondition
    {
        public int characteristicIndex;
        public float threshold;
        public GameManager gm;

        public CharacteristicThreshold()
        {
            this.gm = Singleton<GameManager>.Instance;
            this.type = "WelreNo.Conditions.SkillSuccessor.CharacteristicThreshold";
        }

        public override byte[] Serialize()
        {
            // Layout: bytes 0–3 hold the index and bytes 4–7 the threshold, each as a
            // little-endian 4-byte value.
            byte[] data = new byte[8];
            byte[] buffer = System.BitConverter.GetBytes(characteristicIndex);
            int i = 0;
            if (!System.BitConverter.IsLittleEndian)
                System.Array.Reverse(buffer);
            for (; i < 4; ++i)
                data[i] = buffer[i];
            buffer = System.BitConverter.GetBytes(threshold);
            if (!System.BitConverter.IsLittleEndian)
                System.Array.Reverse(buffer);
            i = 0;
            for (; i < 4; ++i)
                data[i + 4] = buffer[i];
            return data;
        }

        public override void Unserialize(byte[] data)
        {
            try
            {
                // A null or too-short array throws inside the try, and the exception is swallowed;
                // if the index read succeeds but the threshold read fails, only the index changes.
                this.characteristicIndex = System.BitConverter.ToInt32(data, 0);
                this.threshold = System.BitConverter.ToSingle(data, 4);
            }
            catch
            {
            }
        }

        public override bool Check(Unit unit)
        {
            // Equal counts as met, so a threshold of 5 passes a value of 5.
            return unit.metaData.characteristics[this.characteristicIndex] >= this.threshold;
        }

        public override float GetInspectorHeight()
        {
            return 34.0f;
        }
    }
}
