#!/usr/bin/env python3
"""Writes src/DataFile/Profile/Profile.db: the tables KBSQLManage uses and one seed profile.

Each blob is what KBSQLManage.SerializeObjectToData writes: the Newtonsoft JSON of the object,
UTF-8, gzip-compressed. A byte[] is a base64 JSON string; a WPF Color is its "#AARRGGBB" text.
"""
import base64, gzip, json, os, sqlite3

OUT = os.path.join(os.path.dirname(__file__), "..", "src", "DataFile", "Profile", "Profile.db")
COLORS = [(255, 0, 0), (0, 255, 0), (0, 0, 255), (255, 255, 0), (0, 255, 255), (255, 0, 255), (255, 255, 255)]


def blob(obj):
    return gzip.compress(json.dumps(obj, separators=(",", ":")).encode("utf-8"))


def b64(data):
    return base64.b64encode(bytes(data)).decode("ascii")


light = [0] * 33
light[1], light[2], light[3] = 1, 1, 2  # colour cycle, middle speed, full brightness
for i, (r, g, b) in enumerate(COLORS):
    light[i * 3 + 5:i * 3 + 8] = [r // 4, g // 4, b // 4]

# One key that is not on the left-click function: the load replaces such a list with the nine defaults.
keys = [{"FunctionID": 100}]
lighting = {"LightByte": b64(light), "ColorMode": 1, "LightSpeed": light[2], "LightBright": light[3],
            "CheckBokColorList": ["#FF%02X%02X%02X" % c for c in COLORS]}
mouse = {"DPILv": 0, "DPIData1": 9, "DPIData2": 18, "DPIData3": 27, "DPIData4": 36, "DPIData5": 72,
         "DPIData6": 135, "ReportingRate": 1000, "Roller": 3, "MouseMoveSpeed": 10,
         "MouseSpeedaccuracy": 1, "DoubleClick": 500}

if os.path.exists(OUT):
    os.remove(OUT)
db = sqlite3.connect(OUT)
db.executescript("""
CREATE TABLE ProfileDB (ProfileName TEXT, Number INTEGER, ProfileID INTEGER, KeyData BLOB,
    LightData BLOB, MouseParameter BLOB, MacroRelationByte BLOB, IsUsing BOOLEAN,
    IsChooseLink BOOLEAN, LinkName TEXT, PID INTEGER, APPImage BLOB, Icon BLOB, DeciveName TEXT);
CREATE TABLE MacroDB (ProfileID INTEGER, MacroID INTEGER, MacroName TEXT, MacroData BLOB,
    RepeateTime INTEGER);
CREATE TABLE SwtichDPI (Swticth INTEGER);
INSERT INTO SwtichDPI VALUES (0);
""")
db.execute("INSERT INTO ProfileDB VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
           ("Profile 1", 1, 1, blob(keys), blob(lighting), blob(mouse), blob(b64([0] * 9)), 1, 0,
            None, None, None, None, ""))
db.commit()
db.close()
