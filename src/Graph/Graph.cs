/*
 * Keeps time-stamped Vector4 keys and samples them by linear interpolation, either at a normalized
 * 0..1 position or by advancing an internal clock. Keys are added in ascending time order, then
 * CalculatePercentages stores each key's normalized position, and only after that do Update and
 * GetValueAtPercent give interpolated results. Each sample records the lower key index and blend
 * fraction in the shared KeyData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Graph
{
    [Serializable]
    public class CLinear
    {
        #region Structures
        public class Key
        {
            #region Variables (public)
            public Vector4 m_Data = default(Vector4);
            public double m_Time = 0;
            public double m_Percent = 0;
            #endregion
        }

        /// <summary>
        /// Details of the most recent sample: m_iID is the index of the lower bracketing key, and
        /// m_Percentage is the 0..1 blend toward the next key. m_Percentage is only written when
        /// interpolating, so at either end it keeps its previous value.
        /// </summary>
        public class KeyData
        {
            #region Variables (public)
            public int m_iID = 0;
            public float m_Percentage = 0;
            #endregion
        }
        #endregion

        #region Variables (private)
        /// <summary>
        /// Largest time passed to Add; starts at 0 and is not reset by Clear.
        /// </summary>
        double m_MaxTime = 0;

        bool m_Delete = false;

        double m_TimeThroughAnim = 0;

        List<Key> m_pTable = new List<Key>();

        KeyData m_KeyData = new KeyData();

        bool m_Loopable = true;
        bool m_DeleteWhenFinished = true;
        #endregion

        #region Properties
        public double MaxTime
        {
            get { return m_MaxTime; }
        }

        public KeyData KeyDataPtr
        {
            get { return m_KeyData; }
        }

        public bool Loopable
        {
            get { return m_Loopable; }
            set { m_Loopable = value; }
        }

        public bool DeleteWhenFinished
        {
            get { return m_DeleteWhenFinished; }
            set { m_DeleteWhenFinished = value; }
        }

        public bool Delete
        {
            get { return m_Delete; }
        }

        public double TimeThroughAnim
        {
            get { return m_TimeThroughAnim; }
            set { m_TimeThroughAnim = value; }
        }
        #endregion

        #region Functions
        public void Add(Vector4 _value, double _time)
        {
            Key pKey = new Key();
            pKey.m_Data = _value;
            pKey.m_Time = _time;
            m_pTable.Add(pKey);
            // Only ever raises the maximum, so a key with a smaller time never shrinks the span.
            if (_time >= m_MaxTime)
            {
                m_MaxTime = _time;
            }
        }


        public void CalculatePercentages()
        {
            // Normalizes each time by the span, e.g. with max time 4 a key at 1 gets 0.25 and the
            // last key gets 1.0; keys added after this call keep a percent of 0 until it runs
            // again.
            double percenting = 1.0/m_MaxTime;
            foreach (Key k in m_pTable)
            {
                k.m_Percent = k.m_Time * percenting;
            }
        }

        public void Update(float _time, ref Vector4 _value)
        {
            m_TimeThroughAnim += _time;
            if (m_TimeThroughAnim >= m_MaxTime)
            {
                if (Loopable)
                {
                    // Wrapping discards any overshoot: with max time 2, a clock at 1.9 advanced by
                    // 0.3 restarts at 0, not at 0.2.
                    m_TimeThroughAnim = 0;
                }
                else
                {
                    m_TimeThroughAnim = m_MaxTime;
                    if (DeleteWhenFinished)
                    {
                        m_Delete = true;
                    }
                }
            }
            double percent = (1.0f / m_MaxTime) * m_TimeThroughAnim;

            GetValueAtPercent(percent, ref _value);
        }


        public void GetValueAtPercent(double percent, ref Vector4 value)
        {
            // With no keys, the caller's value is left untouched and KeyData is not updated.
            if (m_pTable.Count == 0)
            {
                return;
            }

            if (percent <= 0)
            {
                value = m_pTable[0].m_Data;
                m_KeyData.m_iID = 0;
                return;
            }

            if (percent >= 1.0f)
            {
                value = m_pTable[m_pTable.Count - 1].m_Data;
                m_KeyData.m_iID = m_pTable.Count - 1;
                return;
            }

            Key first = null, second = null;
            // The scan relies on keys being ordered by percent; if no adjacent pair brackets the
            // percent, value is left unchanged.
            for (int i = 0; i < m_pTable.Count - 1; i++)
            {
                first = m_pTable[i];
                second = m_pTable[i + 1];
                if (percent >= first.m_Percent && percent <= second.m_Percent)
                {
                    m_KeyData.m_iID = i;
                    CalcFinalValue(ref percent, ref first, ref second, ref value);
                    break;
                }
            }
        }

        private void CalcFinalValue(ref double percent, ref CLinear.Key first, ref CLinear.Key second, ref Vector4 value)
        {
            // Maps the global percent into the segment, e.g. keys at 0.2 and 0.6 with percent 0.5
            // give 1 / 0.4 = 2.5 and (0.5 - 0.2) * 2.5 = 0.75.
            float temp = (float)( 1.0f / (second.m_Percent - first.m_Percent));
            float tempPercentage = (float)((percent - first.m_Percent) * temp);
            m_KeyData.m_Percentage = tempPercentage;
            value.x = Mathf.Lerp(first.m_Data.x, second.m_Data.x, tempPercentage);
            value.y = Mathf.Lerp(first.m_Data.y, second.m_Data.y, tempPercentage);
            value.z = Mathf.Lerp(first.m_Data.z, second.m_Data.z, tempPercentage);
            value.w = Mathf.Lerp(first.m_Data.w, second.m_Data.w, tempPercentage);
        }

        public int CurrentKeyID()
        {
            return m_KeyData.m_iID;
        }

        public bool Finished()
        {
            // While looping this stays false after each Update, because Update resets the clock to
            // 0 on reaching the end.
            if (m_TimeThroughAnim >= m_MaxTime)
            {
                return true;
            }
            return false;
        }

        public void Clear()
        {
            // Removes only the keys; max time, clock and delete flag keep their values.
            m_pTable.Clear();
        }
        #endregion
    }
}
