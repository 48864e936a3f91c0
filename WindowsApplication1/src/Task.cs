/*
 * Two PLC task types that carry fixed settings records. CEventTask holds an encoded trigger
 * condition: an operator, a data type, and left and right device operands. Its Check rebuilds each
 * operand's text through EventTaskSetting and parses it back to check the condition. On failure it
 * returns a localized message from MessageText. CMainTask only zeroes its NORMAL_TASK settings
 * record.
 */
using System;

namespace WindowsApplication1
{
	public class CEventTask : CPlcTask 
	{

		// load 할 때 Byte 배열의 데이타를 그대로 받고 Encoded 데이타의 주소를 갖는다.
		public ENCODED_EVENT_TASK SettingEncoded ;
		public CEventTask()
		{
            // A new event starts with both operands set to no device and all other fields at zero.
            SettingEncoded.OperatorType = 0;
            SettingEncoded.DataType = 0;
            SettingEncoded.LeftDeviceType = ToUInt16(OP_DEVICE_TYPE.OPD_NONE) ;
            SettingEncoded.LeftDeviceAddress = 0;
            SettingEncoded.RightDeviceType = ToUInt16(OP_DEVICE_TYPE.OPD_NONE) ;
            SettingEncoded.RightDeviceAddress = 0;
        }

        ~CEventTask()
        {
        }

        /// <summary>
        /// Converts the enum value to ushort. If the conversion throws, for example because the
        /// value is outside the ushort range, the method returns 0xFFFF instead.
        /// </summary>
        public ushort ToUInt16(OP_DEVICE_TYPE device)
        {
            try
            {
                return System.Convert.ToUInt16(device);
            }
            catch
            {
                return 0xFFFF;
            }
        }

        public override bool Check(out string msg)
        {
            msg = "";

            OPERATOR_TYPE optype;
            OPERATOR_LENGTH length;
            OPERATOR_SIGN sign;

            OP_DEVICE_TYPE ldevice;
            OP_DEVICE_TYPE rdevice;
            uint lnum;
            uint rnum;

            optype = (OPERATOR_TYPE)SettingEncoded.OperatorType;
            // The low nibble of DataType holds the operand length and the high nibble holds the
            // sign. DataType 0x12 gives length 2 and sign 1.
            length = (OPERATOR_LENGTH)(SettingEncoded.DataType & 0x0F);
            sign = (OPERATOR_SIGN)(SettingEncoded.DataType >> 4);

            ldevice = (OP_DEVICE_TYPE)SettingEncoded.LeftDeviceType;
            rdevice = (OP_DEVICE_TYPE)SettingEncoded.RightDeviceType;
            lnum = SettingEncoded.LeftDeviceAddress;
            rnum = SettingEncoded.RightDeviceAddress;

            int addrL = 0, addrR = 0;
            string lStr, rStr;

            // Each operand is turned into text and then parsed back. An operand is valid only if
            // its type and address survive this round trip.
            lStr = EventTaskSetting.GetDeviceText(length, sign, ldevice, lnum);
            rStr = EventTaskSetting.GetDeviceText(length, sign, rdevice, rnum);

            // Rising and falling edges check only the left operand. Every other operator needs
            // both operands to parse.
            if (optype == OPERATOR_TYPE.FALLING || optype == OPERATOR_TYPE.RISING)
            {
                // up, down일 때 항상 left는 Bit이고 right는 없다.
                if (EventTaskSetting.ParseDevice(lStr, length, sign, ref ldevice, ref addrL) == false)
                {
                    msg = MessageText.GetNormalMessage(4);
                    return false;
                }
            }
            else
            {
                // 그렇지 않을 때 left는 바이너리가 될수 없다.
                if (EventTaskSetting.ParseDevice(lStr, length, sign, ref ldevice, ref addrL) == false)
                {
                    msg = MessageText.GetNormalMessage(4);
                    return false;
                }

                // right는 바이너리일수도 있다.	        
                if (EventTaskSetting.ParseDevice(rStr, length, sign, ref rdevice, ref addrR) == false)
                {
                    msg = MessageText.GetNormalMessage(4);
                    return false;
                }
            }
            return true;
        }
    }

	public class CMainTask : CPlcTask
	{
		public CMainTask()
		{
            // A new main task starts with its time-slot ratio, task ID and reserved fields all at
            // zero.
            Setting.TimeSlotRatio = 0;
            Setting.TaskID = 0;
            Setting.Reserved2 = 0;
            Setting.Reserved3 = 0;
        }

        ~CMainTask()
        {
        }
		
		public NORMAL_TASK Setting;
	}
}
