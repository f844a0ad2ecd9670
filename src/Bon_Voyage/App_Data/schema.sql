CREATE TABLE Deals (name TEXT PRIMARY KEY, country TEXT, duration TEXT, price TEXT);
CREATE TABLE staffs (username TEXT PRIMARY KEY, password TEXT, city TEXT, phone TEXT, question TEXT, answer TEXT);
CREATE TABLE GuideTemps (username TEXT PRIMARY KEY, password TEXT, city TEXT, phone TEXT, question TEXT, answer TEXT);
CREATE TABLE Tours (Id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, email TEXT, passport TEXT, phone TEXT, country TEXT, city TEXT, destination TEXT, level TEXT, adults TEXT, duration TEXT, departure TEXT, guide TEXT, price TEXT);
INSERT INTO staffs VALUES ('admin', 'admin123', 'Lahore', '', 'pet', 'cat');
