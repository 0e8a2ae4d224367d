/*
 * Opens a PCI-1202U master card once through AMONetLib and brings up its two rings on demand, with
 * all state held in static fields. Initial opens the card on its first successful call, then runs
 * the ring set-config, reset and start steps in order, and marks the ring as ready only after all
 * three succeed. A failed step leaves the flags false, so the next call retries from the first
 * step still pending. Errors are reported through the static LastError text rather than by
 * exceptions.
 */
using System;


using mjAutomationTools;

using AMONetLib;

namespace mjAutomationTools
{
    public class mjAdvantechPCI1202U
    {
        /// <summary>
        /// The private constructor sets the static flags. It runs once, from the m_instance
        /// initializer.
        /// </summary>
        private mjAdvantechPCI1202U()
        {
            m_card_initialized = false;
            m_ring_initialized = new bool[2];
            m_ring_initialized[0] = false;
            m_ring_initialized[1] = false;
            m_last_error = "N/A";
        }

        /// <summary>
        /// The finalizer stops only the rings that were marked started, and closes the card only if
        /// it was opened.
        /// </summary>
        ~mjAdvantechPCI1202U()
        {
            for (ushort i = 0; i < 2; ++i)
            {
                if (m_ring_initialized[i]) AMONet._mnet_stop_ring(i);
            }

            if (m_card_initialized)
            {
                AMONet._mnet_close();
            }
        }

        /// <summary>
        /// ring_id indexes a two-element array, so any value other than 0 or 1 throws
        /// IndexOutOfRangeException. A ring that is already marked ready returns true without
        /// touching the hardware again.
        /// </summary>
        public static bool Initial(int ring_id)
        {
            if (!m_card_initialized)
            {
                // A return value of zero or less is treated as "no card found", and the card stays
                // unopened.
                if (AMONet._mnet_initial() <= 0)
                {
                    m_last_error = "Can't found control master card!";
                    return false;
                }
                
                m_card_initialized = true;
            }

            if (m_ring_initialized[ring_id]) return true;

            if (AMONet._mnet_set_ring_config((ushort)ring_id, 3) != 0) //CNET=2 SPD=1
            {
                m_last_error = String.Format("Ring {0} : set config error!", ring_id);
                return false;
            }

            if (AMONet._mnet_reset_ring((ushort)ring_id) != 0)
            {
                m_last_error = String.Format("Ring {0} : reset error!", ring_id);
                return false;
            }

            if (AMONet._mnet_start_ring((ushort)ring_id) != 0)
            {
                m_last_error = String.Format("Ring {0} : start error!", ring_id);
                return false;
            }

            m_ring_initialized[ring_id] = true;
            return true;
        }

        public static string LastError
        {
            get { return m_last_error;}
        }

        /// <summary>
        /// Static initializers run in textual order, so this constructor call fills the fields
        /// declared below. Adding initializers to those fields would overwrite what the constructor
        /// set.
        /// </summary>
        private static mjAdvantechPCI1202U m_instance = new mjAdvantechPCI1202U();

        private static bool m_card_initialized;
        private static bool[] m_ring_initialized;
        private static string m_last_error;
    }

}
