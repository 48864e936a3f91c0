/*
 * Tests CEventTask.Check, which returns whether an event's encoded condition is valid and gives a
 * message through its out parameter. The tests cover device numbers at and just past the end of
 * their ranges, a word constant too large for the data type, and a bit device in a word compare.
 */
using Xunit;

namespace WindowsApplication1.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Fills SettingEncoded directly; device types go through the task's own ToUInt16, so the
        /// encoding is the one Check reads.
        /// </summary>
        private static CEventTask EventTask(OPERATOR_TYPE op, int dataType, OP_DEVICE_TYPE left, uint leftNum, OP_DEVICE_TYPE right, uint rightNum)
        {
            CEventTask task = new CEventTask();
            task.SettingEncoded.OperatorType = (ushort)op;
            task.SettingEncoded.DataType = (ushort)dataType;
            task.SettingEncoded.LeftDeviceType = task.ToUInt16(left);
            task.SettingEncoded.LeftDeviceAddress = leftNum;
            task.SettingEncoded.RightDeviceType = task.ToUInt16(right);
            task.SettingEncoded.RightDeviceAddress = rightNum;
            return task;
        }

        [Fact]
        public void EventConditionIsCheckedWithinTheDeviceRanges()
        {
            string msg;
            // A signed word compare of D1535 with K-5, and a rising edge of X511.
            Assert.True(EventTask((OPERATOR_TYPE)2, 0x11, OP_DEVICE_TYPE.OPD_D, 1535, OP_DEVICE_TYPE.OPD_K, unchecked((uint)-5)).Check(out msg));
            Assert.True(EventTask(OPERATOR_TYPE.RISING, 0, OP_DEVICE_TYPE.OPD_X, 511, OP_DEVICE_TYPE.OPD_NONE, 0).Check(out msg));

            // D1536 and X512 are one past D1535 and X511, accepted above, so the ranges end
            // exactly there.
            Assert.False(EventTask((OPERATOR_TYPE)2, 0x11, OP_DEVICE_TYPE.OPD_D, 1536, OP_DEVICE_TYPE.OPD_K, 5).Check(out msg));
            Assert.False(EventTask(OPERATOR_TYPE.FALLING, 0, OP_DEVICE_TYPE.OPD_X, 512, OP_DEVICE_TYPE.OPD_NONE, 0).Check(out msg));
            // An unsigned word constant above 65535 and a bit device in a word compare.
            Assert.False(EventTask((OPERATOR_TYPE)2, 0x01, OP_DEVICE_TYPE.OPD_D, 0, OP_DEVICE_TYPE.OPD_K, 70000).Check(out msg));
            Assert.False(EventTask((OPERATOR_TYPE)2, 0x01, OP_DEVICE_TYPE.OPD_X, 0, OP_DEVICE_TYPE.OPD_K, 5).Check(out msg));
        }
    }
}
