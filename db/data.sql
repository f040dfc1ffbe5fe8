-- Master data of the order book. No orders: they come from the order-entry screens (or a test).
INSERT INTO mfexchangemaster VALUES (1, 'XIP'), (2, 'NSE'), (3, 'BSE');
INSERT INTO mftransactionmaster VALUES (1, 'P', 'Purchase'), (2, 'R', 'Redemption'), (3, 'SIP', 'SIP'), (4, 'SWP', 'SWP'),
    (5, 'STP', 'STP'), (6, 'SI', 'Switch In'), (7, 'SO', 'Switch Out');
INSERT INTO mforderstatusmaster VALUES (1, 'Pending', 'OB'), (2, 'In Process', 'OB'), (3, 'Unprocessed', 'OB'),
    (4, 'Confirmed', 'OB'), (5, 'Cancelled', 'OB'), (6, 'Rejected', 'OB');
INSERT INTO mfcolorcode VALUES (1, 'Low', 'LOW', '#00B050'), (2, 'Moderate', 'MODERATE', '#FFFF00'), (3, 'High', 'HIGH', '#FF9900'),
    (4, 'Very High', 'VERY HIGH', '#FF0000');
INSERT INTO mfamc VALUES ('HDFC', 'HDFC Mutual Fund'), ('SBI', 'SBI Mutual Fund'), ('ICICI', 'ICICI Prudential Mutual Fund');
INSERT INTO mfschemes VALUES
    (101, 'HDFC Top 100 Fund - Growth', 'HDFC', 1, 'INF179K01BB8', 'Growth', false, 4, 5000, 1050.2500),
    (102, 'HDFC Liquid Fund - Growth', 'HDFC', 3, 'INF179K01VK2', 'Growth', false, 1, 500, 4500.1000),
    (201, 'SBI Bluechip Fund - IDCW', 'SBI', 2, 'INF200K01QX4', 'Dividend Payout', false, 3, 1000, 75.5000),
    (202, 'SBI Magnum''s Children Benefit Fund', 'SBI', 3, 'INF200KA1XY1', 'Growth', true, 2, 1000, 10.0000),
    (301, 'ICICI Prudential Equity Fund - Growth', 'ICICI', 3, 'INF109K01ZZ1', 'Growth', false, 4, 1000, 320.0000);
INSERT INTO mfcolumnconfig (ncolid, norder, sexpression, bshow, sdisplayname, sdatacssclass, nwidth) VALUES
    (30, 1, '''''', true, 'Cancel', 'txtCt', 50), (31, 2, '''''', true, 'View', 'txtCt', 40),
    (33, 3, '''''', true, 'Modify', 'txtCt', 50), (32, 4, 'o.ntransactionseqno', true, 'Order No.', 'txtRt', 70),
    (58, 5, 'o.stransactionno', true, 'Transaction No.', 'txtLf', 110),
    (39, 6, 'to_char(o.dtorderdate, ''DD-MM-YYYY HH24:MI:SS'')', true, 'Order Date', 'txtCt', 140),
    (34, 7, 'o.suserid', true, 'Client Id', 'txtLf', 90), (35, 8, 'o.sgroupid', true, 'Group Id', 'txtLf', 70),
    (38, 9, 'e.sexchangename', true, 'Exchange', 'txtCt', 70), (40, 10, 'o.stransactiontype', true, 'Transaction', 'txtLf', 90),
    (36, 11, 's.sschemename', true, 'Scheme Name', 'txtLf', 220), (37, 12, 'a.samcname', true, 'AMC', 'txtLf', 90),
    (43, 13, 'o.stransactionmode', true, 'Mode', 'txtCt', 60), (54, 14, 'o.spurchasetype', true, 'Purchase Type', 'txtCt', 80),
    (46, 15, 'o.nappamount', true, 'Amount', 'txtRt', 90), (47, 16, 'o.nappunits', true, 'Units', 'txtRt', 90),
    (53, 17, 'o.scloseaccount', true, 'Close A/c', 'txtCt', 60), (45, 18, 'o.sbeneficiaryid', true, 'Beneficiary Id', 'txtLf', 130),
    (68, 19, 'o.schannel', true, 'Channel', 'txtCt', 70), (41, 20, 'st.serrordescription', true, 'Status', 'txtCt', 90),
    (57, 21, 'o.srejectreason', true, 'Remarks', 'txtLf', 150), (448, 22, 'c.scolordescription', true, 'Risk', 'txtCt', 80),
    (61, 23, 's.sisin', true, 'ISIN', 'txtLf', 100), (56, 24, 'o.screatedby', true, 'Created By', 'txtLf', 80),
    (55, 25, 'o.smodifiedby', true, 'Modified By', 'txtLf', 80), (60, 26, 'o.norderstatus', false, '', 'txtLf', 0),
    (59, 27, 'o.smodifyallowed', false, '', 'txtLf', 0), (70, 28, 'o.nschemecode', false, '', 'txtLf', 0),
    (71, 29, 's.samccode', false, '', 'txtLf', 0), (72, 30, 'o.nexchangecode', false, '', 'txtLf', 0),
    (44, 31, 'o.snsdlclientid', false, '', 'txtLf', 0), (433, 32, 'o.snsdldpid', false, '', 'txtLf', 0);
INSERT INTO mfmessages VALUES ('WA287', 'Client Id does not exist.');
INSERT INTO mfusers (suseruniqueid, suserid, sgroupid, susername, bisadmin, smfexchangeids, nclientstatus, smodifyallowed,
    ssubbrokerid, ssubbrokercode, sbseuccmode, sxplazagroupid) VALUES
    ('C1001', '1001', 'G1', 'Asha Rao', false, '1,3', 1, '1', NULL, NULL, 'MFD', 'X1'),
    ('C1002', '1002', 'G1', 'Ravi Iyer', false, '2,3', 1, '1', 'SB01', 'SBC01', 'MFI', 'X1'),
    ('C1003', '1003', 'G2', 'Meena Shah', false, '1', 9, '1', NULL, NULL, 'MFD', 'X1'),
    ('ADMIN', 'ADMIN', 'HO', 'Back Office', true, '1,2,3', 1, '1', NULL, NULL, NULL, 'X1'),
    ('BOVIEW', 'BOVIEW', 'HO', 'Back Office (view only)', true, '1,2,3', 1, '1', NULL, NULL, NULL, 'X1');
INSERT INTO mfuseracl VALUES ('ADMIN', 1), ('ADMIN', 2);
