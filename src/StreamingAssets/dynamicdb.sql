-- A new player's progress: the player row, heroes (hero 1 unlocked), level 1 unlocked, chapter
-- rewards, materials, empty chest slots, puzzle rewards and collections.
-- Run once, when the game first opens dynamicdb in Application.persistentDataPath.

CREATE TABLE playerinfo (
    id INTEGER PRIMARY KEY,
    sp INTEGER,
    coin INTEGER,
    diamond INTEGER,
    characterid INTEGER,
    lastLoginDay INTEGER,
    lastSignUpDay INTEGER,
    isSignUped REAL,
    music REAL,
    sound REAL,
    shadow REAL,
    lastRestoreSpTime TEXT,
    lastRestoreSpLeftTime TEXT,
    gameguidestep INTEGER,
    uiguidestep INTEGER,
    item1 INTEGER,
    item2 INTEGER,
    item3 INTEGER,
    equipment1lv INTEGER,
    equipment2lv INTEGER,
    equipment3lv INTEGER,
    equipment4lv INTEGER,
    luckycircleLv INTEGER,
    luckycircleExp INTEGER,
    chargemoney INTEGER,
    firstcharge6 REAL,
    firstcharge12 REAL,
    playDailyAD REAL,
    vip REAL
);
INSERT INTO playerinfo (id, sp, coin, diamond, characterid, lastLoginDay, lastSignUpDay, isSignUped, music, sound, shadow, lastRestoreSpTime, lastRestoreSpLeftTime, gameguidestep, uiguidestep, item1, item2, item3, equipment1lv, equipment2lv, equipment3lv, equipment4lv, luckycircleLv, luckycircleExp, chargemoney, firstcharge6, firstcharge12, playDailyAD, vip) VALUES
    (1, 30, 1000, 100, 1, 0, 0, 0, 1, 1, 1, '', '0', 0, 29, 0, 0, 0, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0);

CREATE TABLE dy_role (
    id INTEGER PRIMARY KEY,
    st_id INTEGER,
    unlock REAL,
    level INTEGER,
    hp INTEGER,
    atk INTEGER,
    def INTEGER,
    evd INTEGER,
    cri INTEGER,
    fightpoint INTEGER,
    card INTEGER,
    extraHp INTEGER,
    extraAtk INTEGER,
    extraDef INTEGER,
    extraEvd INTEGER,
    extraCri INTEGER
);
INSERT INTO dy_role (id, st_id, unlock, level, hp, atk, def, evd, cri, fightpoint, card, extraHp, extraAtk, extraDef, extraEvd, extraCri) VALUES
    (1, 1, 1, 1, 220, 50, 1, 1, 1, 240, 10, 0, 0, 0, 0, 0),
    (2, 2, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (3, 3, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (4, 4, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (5, 5, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (6, 6, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (7, 7, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0),
    (8, 8, 0, 1, 220, 50, 1, 1, 1, 240, 0, 0, 0, 0, 0, 0);

CREATE TABLE dy_map (
    id INTEGER PRIMARY KEY,
    star INTEGER,
    chest1 REAL,
    chest2 REAL
);
INSERT INTO dy_map (id, star, chest1, chest2) VALUES
    (1, 0, 0, 0);

CREATE TABLE dy_chapterreward (
    id INTEGER PRIMARY KEY,
    st_id INTEGER,
    gain REAL
);
INSERT INTO dy_chapterreward (id, st_id, gain) VALUES
    (1, 1, 0),
    (2, 1, 0),
    (3, 1, 0),
    (4, 2, 0),
    (5, 2, 0),
    (6, 2, 0),
    (7, 3, 0),
    (8, 3, 0),
    (9, 3, 0),
    (10, 4, 0),
    (11, 4, 0),
    (12, 4, 0);

CREATE TABLE dy_material (
    id INTEGER PRIMARY KEY,
    num INTEGER,
    st_id INTEGER
);
INSERT INTO dy_material (id, num, st_id) VALUES
    (1, 0, 1),
    (2, 0, 2),
    (3, 0, 3),
    (4, 0, 4);

CREATE TABLE dy_chest (
    id INTEGER PRIMARY KEY,
    st_id INTEGER,
    state INTEGER,
    unlocktime TEXT
);
INSERT INTO dy_chest (id, st_id, state, unlocktime) VALUES
    (1, 0, -1, ''),
    (2, 0, -1, ''),
    (3, 0, -1, '');

CREATE TABLE dy_puzzle (
    id INTEGER PRIMARY KEY,
    st_id INTEGER
);

CREATE TABLE dy_puzzlereward (
    id INTEGER PRIMARY KEY,
    gain REAL
);
INSERT INTO dy_puzzlereward (id, gain) VALUES
    (1, 0),
    (2, 0),
    (3, 0),
    (4, 0),
    (5, 0);

CREATE TABLE dy_collection (
    id INTEGER PRIMARY KEY,
    loop INTEGER,
    count TEXT
);
INSERT INTO dy_collection (id, loop, count) VALUES
    (1, 1, '0,0,0,0,0'),
    (2, 1, '0,0,0,0,0'),
    (3, 1, '0,0,0,0,0'),
    (4, 1, '0,0,0,0,0'),
    (5, 1, '0,0,0,0,0'),
    (6, 1, '0,0,0,0,0'),
    (7, 1, '0,0,0,0,0'),
    (8, 1, '0,0,0,0,0'),
    (9, 1, '0,0,0,0,0'),
    (10, 1, '0,0,0,0,0'),
    (11, 1, '0,0,0,0,0'),
    (12, 1, '0,0,0,0,0'),
    (13, 1, '0,0,0,0,0'),
    (14, 1, '0,0,0,0,0'),
    (15, 1, '0,0,0,0,0'),
    (16, 1, '0,0,0,0,0'),
    (17, 1, '0,0,0,0,0'),
    (18, 1, '0,0,0,0,0'),
    (19, 1, '0,0,0,0,0'),
    (20, 1, '0,0,0,0,0'),
    (21, 1, '0,0,0,0,0'),
    (22, 1, '0,0,0,0,0'),
    (23, 1, '0,0,0,0,0'),
    (24, 1, '0,0,0,0,0'),
    (25, 1, '0,0,0,0,0'),
    (26, 1, '0,0,0,0,0'),
    (27, 1, '0,0,0,0,0'),
    (28, 1, '0,0,0,0,0'),
    (29, 1, '0,0,0,0,0'),
    (30, 1, '0,0,0,0,0'),
    (31, 1, '0,0,0,0,0'),
    (32, 1, '0,0,0,0,0'),
    (33, 1, '0,0,0,0,0'),
    (34, 1, '0,0,0,0,0');

CREATE TABLE dy_challenge (
    id INTEGER PRIMARY KEY,
    record INTEGER,
    challengecount INTEGER,
    addcount INTEGER
);
