# Makes the sample data for a run: a new database from the schema plus sample.sql, and the file server's files.
import glob, os, sqlite3, struct, sys

db, files = sys.argv[1], sys.argv[2]
here = os.path.dirname(os.path.abspath(__file__))
con = sqlite3.connect(db)
for name in [os.path.join(here, "Server/schema.sql")] + sorted(glob.glob(os.path.join(here, "Server/sample*.sql")), key=lambda f: (not f.endswith("/sample.sql"), f)):
    con.executescript(open(name, encoding="utf-8").read())
# the sample camera C901 plays from the run's own HTTPS file server
con.execute("UPDATE RemoteMonitoring_Camera SET BroadcastAddress = replace(BroadcastAddress, ':8443/', ?)", (":" + os.environ.get("XST_HTTPS_PORT", "8443") + "/",))
con.commit()

def picture(path, rgb, w=40, h=48):
    # a plain 24-bit BMP: the stand-in decodes it like any photo
    row = bytes(rgb[::-1]) * w + b"\0" * ((4 - w * 3 % 4) % 4)
    data = row * h
    head = b"BM" + struct.pack("<IHHI", 54 + len(data), 0, 0, 54) + struct.pack("<IiiHHIIiiII", 40, w, h, 1, 24, 0, len(data), 2835, 2835, 0, 0)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    open(path, "wb").write(head + data)

picture(os.path.join(files, "photos/2024001.jpg"), (200, 60, 60))
picture(os.path.join(files, "photos/t001.jpg"), (60, 60, 200))
picture(os.path.join(files, "photos/2024401.jpg"), (60, 160, 60))
picture(os.path.join(files, "photos/2024401_id.jpg"), (160, 160, 60), 64, 40)
picture(os.path.join(files, "photos/curriculum7.jpg"), (240, 240, 200), 96, 64)
picture(os.path.join(files, "DownLoad/qrcode.jpg"), (0, 0, 0), 64, 64)
update = os.path.join(files, "DownLoad/SELTEFEN_Update")
os.makedirs(update, exist_ok=True)
open(os.path.join(update, "SELTEFEN_Android_Version.xml"), "w").write("<update><version>1.0</version></update>\n")
open(os.path.join(update, "taldefen.XST-Signed.apk"), "wb").write(os.urandom(256 * 1024))
os.makedirs(os.path.join(files, "video"), exist_ok=True)
open(os.path.join(files, "video/gate.mp4"), "wb").write(b"\0\0\0\x18ftypmp42" + os.urandom(64 * 1024))
