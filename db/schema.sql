-- Order book database: the mutual-fund masters, users (clients and back-office), orders and their SIP/SWP/STP registrations.
CREATE TABLE mfexchangemaster (nexchangecode int PRIMARY KEY, sexchangename varchar(50) NOT NULL);
CREATE TABLE mftransactionmaster (ndisplayorder int NOT NULL, stransactionval varchar(10) PRIMARY KEY, stransactiontype varchar(30) NOT NULL);
CREATE TABLE mforderstatusmaster (serrorcode int PRIMARY KEY, serrordescription varchar(50) NOT NULL, sshowin varchar(20) NOT NULL DEFAULT '');
CREATE TABLE mfcolorcode (ncolorcodeid int PRIMARY KEY, scolordisplay varchar(30), scolordescription varchar(50), scolorhexcode varchar(10));
CREATE TABLE mfamc (samccode varchar(10) PRIMARY KEY, samcname varchar(100) NOT NULL);
CREATE TABLE mfschemes (
    nschemecode int PRIMARY KEY, sschemename varchar(200) NOT NULL, samccode varchar(10) NOT NULL REFERENCES mfamc,
    nexchangecode int NOT NULL REFERENCES mfexchangemaster, sisin varchar(12), soptionname varchar(40),
    bnfo boolean NOT NULL DEFAULT false, ncolorcodeid int REFERENCES mfcolorcode, nminamount numeric(18,2), nnav numeric(18,4));
-- The order book's columns: sexpression is the column's value in the order-book query; bshow marks the columns shown.
CREATE TABLE mfcolumnconfig (
    ncolid int PRIMARY KEY, norder int NOT NULL, sexpression varchar(200) NOT NULL, bshow boolean NOT NULL,
    sdisplayname varchar(50) NOT NULL DEFAULT '', sdatacssclass varchar(20) NOT NULL DEFAULT 'txtLf',
    sheadercssclass varchar(20) NOT NULL DEFAULT 'txtCt', sfootercssclass varchar(20) NOT NULL DEFAULT 'txtLf',
    nwidth int NOT NULL DEFAULT 80, stooltiptext varchar(100) NOT NULL DEFAULT '');
CREATE TABLE mfmessages (smsgcode varchar(10) PRIMARY KEY, smsgvalue varchar(200) NOT NULL);
-- nclientstatus 9 is an inactive client; smodifyallowed '0' is a client who may not modify or cancel orders.
CREATE TABLE mfusers (
    suseruniqueid varchar(30) PRIMARY KEY, suserid varchar(20) NOT NULL, sgroupid varchar(10) NOT NULL,
    susername varchar(100), bisadmin boolean NOT NULL DEFAULT false, smfexchangeids varchar(20) NOT NULL DEFAULT '',
    nclientstatus int NOT NULL DEFAULT 1, smodifyallowed char(1) NOT NULL DEFAULT '1', ssubbrokerid varchar(20),
    ssubbrokercode varchar(20), sbseuccmode varchar(10), sxplazagroupid varchar(10), UNIQUE (suserid, sgroupid));
CREATE TABLE mfuseracl (suseruniqueid varchar(30) REFERENCES mfusers, nfeatureid int, PRIMARY KEY (suseruniqueid, nfeatureid));
CREATE TABLE mforders (
    ntransactionseqno serial PRIMARY KEY, stransactionno varchar(20), suserid varchar(20) NOT NULL, sgroupid varchar(10) NOT NULL,
    nexchangecode int NOT NULL REFERENCES mfexchangemaster, stransactiontype varchar(10) NOT NULL, ssubtransactiontype varchar(10),
    nschemecode int NOT NULL REFERENCES mfschemes, stransactionmode char(1), spurchasetype char(1),
    nappamount numeric(18,2) NOT NULL DEFAULT 0, nappunits numeric(18,4) NOT NULL DEFAULT 0, scloseaccount char(1) NOT NULL DEFAULT 'N',
    schannel char(1), norderstatus int NOT NULL REFERENCES mforderstatusmaster, smodifyallowed char(1) NOT NULL DEFAULT '1',
    sremarks varchar(200), srejectreason varchar(200), dtorderdate timestamp NOT NULL DEFAULT now(),
    screatedby varchar(30), smodifiedby varchar(30), dtmodifieddate timestamp, nexchorderno bigint,
    nconfprice numeric(18,4), nconfunits numeric(18,4), nconfamount numeric(18,2), dtvaluedate date,
    sbeneficiaryid varchar(20), snsdldpid varchar(10), snsdlclientid varchar(10), smandateid varchar(20),
    FOREIGN KEY (suserid, sgroupid) REFERENCES mfusers (suserid, sgroupid));
CREATE TABLE mfsipregistration (
    ntransactionseqno int PRIMARY KEY REFERENCES mforders, ntotalamount numeric(18,2), ninstallmentamount numeric(18,2),
    sfrequency char(1), dtstartdate date, ntotaldues int, nremainingdues int, dtnexttransactiondate date,
    ssipregno varchar(20), soption char(1), ninschemecode int REFERENCES mfschemes);
