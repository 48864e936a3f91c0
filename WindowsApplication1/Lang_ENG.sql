-- The English message database Lang_ENG.mdb, which MessageText opens for SysLang "ENG". The
-- build makes it from this script with sqlite3 (an SQLite file, read through stubs/OleDb).
-- NormalMsg: MessageText.GetNormalMessage(MID). AppUI: MainData.MsgList[uiID], filled at the
-- start. ErrorMsg: MessageText.GetErrMessage(code), one row per line of the message.
-- DevComment: default device comments (MessageText.GetDevCommentTable).

CREATE TABLE NormalMsg (MID INTEGER PRIMARY KEY, Message TEXT NOT NULL);
CREATE TABLE ErrorMsg (ErrorCode TEXT NOT NULL, Line INTEGER NOT NULL, Message TEXT NOT NULL,
    PRIMARY KEY (ErrorCode, Line));
CREATE TABLE AppUI (uiID INTEGER PRIMARY KEY, uiText TEXT NOT NULL);
CREATE TABLE DevComment (DevName TEXT PRIMARY KEY, DevComment TEXT NOT NULL);

INSERT INTO NormalMsg (MID, Message) VALUES
    (4, 'The device of the event condition is not valid.'),
    (17, 'The monitor list holds at most 256 devices.'),
    (18, 'The input is not valid.'),
    (34, 'Confirm'),
    (35, 'The file could not be saved.'),
    (42, 'Save the changes to');

-- The codes of the ladder to code conversion (ConvertLadder).
INSERT INTO ErrorMsg (ErrorCode, Line, Message) VALUES
    ('C401', 1, 'The rung is not connected correctly.'),
    ('C505', 1, 'A label lies after the last row of the ladder.'),
    ('C507', 1, 'No task is open to convert.'),
    ('C508', 1, 'A block of the ladder gives no instruction.'),
    ('C509', 1, 'The rung cannot be laid out for conversion.'),
    ('C50A', 1, 'The ladder cannot be converted at this position.'),
    ('C50B', 1, 'The program does not fit in the program memory.'),
    ('C50C', 1, 'The instruction is not valid.');

INSERT INTO AppUI (uiID, uiText) VALUES
    (3, 'Comment'),
    (4, 'Decimal'),
    (5, 'Hexadecimal'),
    (6, 'Binary'),
    (7, 'Device'),
    (8, 'State'),
    (9, 'Set Value'),
    (10, 'Current Value'),
    (12, 'Format'),
    (14, 'Row'),
    (20, 'The paste goes past the last row of the list.'),
    (28, 'Insert'),
    (29, 'Overwrite'),
    (63, 'The label is on this row. Continue the search?'),
    (64, 'The search is finished.'),
    (65, 'The replacement is finished.'),
    (68, 'This device cannot be replaced here. Continue?'),
    (87, 'The transfer is finished.'),
    (168, 'Communication error: the transfer is stopped.'),
    (199, 'The PLC does not answer.'),
    (219, 'Clear all values of this table?'),
    (285, 'Try again?'),
    (315, 'Warning'),
    (329, 'Not in the program'),
    (344, 'Clear all rows of the monitor list?'),
    (350, 'The search and the replacement must both be of LD, LDI, LDP, LDF or Out.'),
    (351, 'The search device and the replacement device must be of the same kind.'),
    (352, 'This instruction does not take that device.'),
    (353, 'The device range goes past the last device.'),
    (439, 'Communication is in use. Stop the monitor or the transfer first.'),
    (470, 'The device is not found.'),
    (523, '32 Bit');
