/*
 * Converts an event-task operand between its stored form, a device kind plus a numeric address,
 * and the text a user sees or types. GetDeviceText renders a stored operand, and ParseDevice turns
 * typed text back into a device and address, so text made by one should parse back through the
 * other. Both share DevicePrefix for each device's letter, and ParseDevice uses BoundColumn to
 * pick the column of DefineSymbol.DevMaxBound for the current MainData.MachineType.
 */
using System;

namespace WindowsApplication1
{
    /// <summary>
    /// The operands of an event task's condition: device text made from the encoded device and
    /// address, and parsed back within the device ranges.
    /// </summary>
    public class EventTaskSetting
    {
        /// <summary>
        /// "X10", "D100" or, for a constant, "K-5"; an operand with no device gives "".
        /// </summary>
        public static string GetDeviceText(OPERATOR_LENGTH length, OPERATOR_SIGN sign, OP_DEVICE_TYPE device, uint address)
        {
            if (device == OP_DEVICE_TYPE.OPD_K)
            {
                long value = address;
                if (sign == OPERATOR_SIGN.SIGNED)
                    value = length == OPERATOR_LENGTH.WORD ? (long)(short)address : (long)(int)address;
                return "K" + value;
            }
            string prefix = DevicePrefix(device);
            if (prefix == null)
                return "";
            return prefix + address;
        }

        /// <summary>
        /// A bit operand takes X, Y, M, T or C; a word operand D, T, C or a constant that fits
        /// the length and sign. The number must lie within the device's range.
        /// </summary>
        public static bool ParseDevice(string text, OPERATOR_LENGTH length, OPERATOR_SIGN sign, ref OP_DEVICE_TYPE device, ref int address)
        {
            if (string.IsNullOrEmpty(text))
                return false;
            // Trimming and upper-casing make " d100" parse the same as "D100".
            text = text.Trim().ToUpper();
            // A K on a bit operand falls through to the device list, where no bit prefix matches,
            // so the result is false.
            if (text[0] == 'K' && length != OPERATOR_LENGTH.BIT)
            {
                long value;
                if (!long.TryParse(text.Substring(1), out value))
                    return false;
                long min, max;
                bool word = length == OPERATOR_LENGTH.WORD;
                // The range follows length and sign: a signed word accepts -32768..32767, an
                // unsigned word 0..65535, and a double word the int or uint range.
                if (sign == OPERATOR_SIGN.SIGNED)
                {
                    min = word ? short.MinValue : int.MinValue;
                    max = word ? short.MaxValue : int.MaxValue;
                }
                else
                {
                    min = 0;
                    max = word ? ushort.MaxValue : uint.MaxValue;
                }
                if (value < min || value > max)
                    return false;
                device = OP_DEVICE_TYPE.OPD_K;
                address = (int)value;
                return true;
            }
            OP_DEVICE_TYPE[] allowed = length == OPERATOR_LENGTH.BIT
                ? new OP_DEVICE_TYPE[] { OP_DEVICE_TYPE.OPD_X, OP_DEVICE_TYPE.OPD_Y, OP_DEVICE_TYPE.OPD_M, OP_DEVICE_TYPE.OPD_T, OP_DEVICE_TYPE.OPD_C }
                : new OP_DEVICE_TYPE[] { OP_DEVICE_TYPE.OPD_D, OP_DEVICE_TYPE.OPD_T, OP_DEVICE_TYPE.OPD_C };
            foreach (OP_DEVICE_TYPE dev in allowed)
            {
                string prefix = DevicePrefix(dev);
                if (!text.StartsWith(prefix))
                    continue;
                int num;
                string digits = text.Substring(prefix.Length);
                // Once a prefix matches, bad digits fail the whole parse instead of trying another
                // prefix, so "D" alone or "D1A" gives false.
                if (digits.Length == 0 || !DigTest.isdigit(digits) || !int.TryParse(digits, out num))
                    return false;
                // Only the upper bound is checked here, against the row for the current machine
                // type.
                if (num > DefineSymbol.DevMaxBound[MainData.MachineType, BoundColumn(dev)])
                    return false;
                device = dev;
                address = num;
                return true;
            }
            return false;
        }

        private static string DevicePrefix(OP_DEVICE_TYPE device)
        {
            switch (device)
            {
                case OP_DEVICE_TYPE.OPD_X: return "X";
                case OP_DEVICE_TYPE.OPD_Y: return "Y";
                case OP_DEVICE_TYPE.OPD_M: return "M";
                case OP_DEVICE_TYPE.OPD_T: return "T";
                case OP_DEVICE_TYPE.OPD_C: return "C";
                case OP_DEVICE_TYPE.OPD_D: return "D";
            }
            return null;
        }

        /// <summary>
        /// Maps a device to its DevMaxBound column; D and any other device fall to column 6, and
        /// column 3 is never chosen here.
        /// </summary>
        private static int BoundColumn(OP_DEVICE_TYPE device)
        {
            switch (device)
            {
                case OP_DEVICE_TYPE.OPD_X: return 0;
                case OP_DEVICE_TYPE.OPD_Y: return 1;
                case OP_DEVICE_TYPE.OPD_M: return 2;
                case OP_DEVICE_TYPE.OPD_T: return 4;
                case OP_DEVICE_TYPE.OPD_C: return 5;
            }
            return 6;
        }
    }
}
