-- The approval database: the approval copies of the submitted A/P payment batches (APBTA), their
-- payments (APTCR), the documents each payment pays (APTCP), the distributions of misc. payments
-- (APTCN), the company names (CSCOM) and the schema level (PARAMS DATALEVEL).

CREATE TABLE [CSCOM] (
    [AUDTORG] nvarchar(6) NOT NULL,
    [CONAME] nvarchar(60) NOT NULL,
    CONSTRAINT [PK_CSCOM] PRIMARY KEY ([AUDTORG])
);

CREATE TABLE [APBTA] (
    [AUDTORG] nvarchar(6) NOT NULL,
    [CNTBTCH] decimal(9,0) NOT NULL,
    [DATEBTCH] datetime NOT NULL,
    [BATCHDESC] nvarchar(60) NOT NULL,
    [CNTENTER] decimal(7,0) NOT NULL,
    [AMTENTER] decimal(19,3) NOT NULL,
    [BATCHSTAT] smallint NOT NULL,
    [IDBANK] nvarchar(8) NOT NULL,
    [BANKDESC] nvarchar(60) NOT NULL,
    [CODECURN] nvarchar(3) NOT NULL,
    [RATETYPE] nvarchar(2) NOT NULL,
    [RATEEXCHHC] decimal(15,7) NOT NULL,
    [DELETED] smallint NOT NULL,
    [ALEVEL] smallint NOT NULL,
    [AUDTUSER] nvarchar(8) NOT NULL,
    [ATYPE] smallint NOT NULL,
    [DECCURN] smallint NOT NULL,
    [SUBNAME] nvarchar(60) NOT NULL,
    [SUBEMAIL] nvarchar(256) NOT NULL,
    [WRITECOUNT] int NOT NULL,
    [APPROVED1] smallint NOT NULL,
    [APPROVED2] smallint NOT NULL,
    [APPROVED3] smallint NOT NULL,
    [AUSER1] nvarchar(8) NOT NULL,
    [AUSER2] nvarchar(8) NOT NULL,
    [AUSER3] nvarchar(8) NOT NULL,
    [COUNT1] smallint NOT NULL,
    [COUNT2] smallint NOT NULL,
    [COUNT3] smallint NOT NULL,
    CONSTRAINT [PK_APBTA] PRIMARY KEY ([AUDTORG], [CNTBTCH])
);

CREATE TABLE [APTCR] (
    [AUDTORG] nvarchar(6) NOT NULL,
    [CNTBTCH] decimal(9,0) NOT NULL,
    [CNTENTR] decimal(7,0) NOT NULL,
    [DATERMIT] datetime NOT NULL,
    [AMTRMIT] decimal(19,3) NOT NULL,
    [AMTRMITHC] decimal(19,3) NOT NULL,
    [AMTRMITTC] decimal(19,3) NOT NULL,
    [RATEEXCHHC] decimal(15,7) NOT NULL,
    [RATEEXCHTC] decimal(15,7) NOT NULL,
    [DECCURN] smallint NOT NULL,
    [DOCTYPE] smallint NOT NULL,
    [RMITTYPE] smallint NOT NULL,
    [CODECURN] nvarchar(3) NOT NULL,
    [CODECURNBC] nvarchar(3) NOT NULL,
    [COMMENT] nvarchar(250) NOT NULL,
    [DOCNBR] nvarchar(22) NOT NULL,
    [ENTEREDBY] nvarchar(8) NOT NULL,
    [IDGRP] nvarchar(6) NOT NULL,
    [IDGRPD] nvarchar(60) NOT NULL,
    [IDRMIT] nvarchar(12) NOT NULL,
    [IDVEND] nvarchar(12) NOT NULL,
    [NAMERMIT] nvarchar(60) NOT NULL,
    [PAYMCODE] nvarchar(12) NOT NULL,
    [PAYMCODED] nvarchar(60) NOT NULL,
    [RATETYPEHC] nvarchar(2) NOT NULL,
    [RMITTYPED] nvarchar(60) NOT NULL,
    [TEXTRMIT] nvarchar(60) NOT NULL,
    [TXTRMITREF] nvarchar(60) NOT NULL,
    [APPROVED1] smallint NOT NULL,
    [APPROVED2] smallint NOT NULL,
    [APPROVED3] smallint NOT NULL,
    [AUSER1] nvarchar(8) NOT NULL,
    [AUSER2] nvarchar(8) NOT NULL,
    [AUSER3] nvarchar(8) NOT NULL,
    CONSTRAINT [PK_APTCR] PRIMARY KEY ([AUDTORG], [CNTBTCH], [CNTENTR])
);

CREATE TABLE [APTCP] (
    [AUDTORG] nvarchar(6) NOT NULL,
    [BATCH] decimal(9,0) NOT NULL,
    [CNTBTCH] decimal(9,0) NOT NULL,
    [CNTRMIT] decimal(7,0) NOT NULL,
    [CNTLINE] decimal(7,0) NOT NULL,
    [CNTPAYM] decimal(7,0) NOT NULL,
    [ENTRY] decimal(7,0) NOT NULL,
    [DATEINVC] datetime NOT NULL,
    [AMTPAYM] decimal(19,3) NOT NULL,
    [IDTRXTYPE] smallint NOT NULL,
    [TXTTRXTYPE] smallint NOT NULL,
    [DESCINVC] nvarchar(60) NOT NULL,
    [IDINVC] nvarchar(22) NOT NULL,
    [IDTRXTYPED] nvarchar(60) NOT NULL,
    [IDVEND] nvarchar(12) NOT NULL,
    [PONBR] nvarchar(22) NOT NULL,
    [TXTTRXTYPED] nvarchar(60) NOT NULL,
    CONSTRAINT [PK_APTCP] PRIMARY KEY ([AUDTORG], [CNTBTCH], [CNTRMIT], [CNTLINE])
);

CREATE TABLE [APTCN] (
    [AUDTORG] nvarchar(6) NOT NULL,
    [CNTBTCH] decimal(9,0) NOT NULL,
    [CNTRMIT] decimal(7,0) NOT NULL,
    [CNTLINE] decimal(7,0) NOT NULL,
    [AMTDISTHC] decimal(19,3) NOT NULL,
    [AMTDISTTC] decimal(19,3) NOT NULL,
    [GLDESC] nvarchar(60) NOT NULL,
    [GLREF] nvarchar(60) NOT NULL,
    [IDACCT] nvarchar(45) NOT NULL,
    [IDACCTD] nvarchar(60) NOT NULL,
    [IDDISTCODE] nvarchar(6) NOT NULL,
    [IDDISTCODED] nvarchar(60) NOT NULL,
    CONSTRAINT [PK_APTCN] PRIMARY KEY ([AUDTORG], [CNTBTCH], [CNTRMIT], [CNTLINE])
);

CREATE TABLE [PARAMS] (
    [NAME] nvarchar(30) NOT NULL,
    [VALUE] nvarchar(250) NOT NULL,
    CONSTRAINT [PK_PARAMS] PRIMARY KEY ([NAME])
);

INSERT INTO [PARAMS] ([NAME], [VALUE]) VALUES ('DATALEVEL', '4');
