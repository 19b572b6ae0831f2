-- Test records, loaded by ./run.sh test: one patient for each form. Replaces the records in the database.
TRUNCATE doctor, doctor_settings, user_profile, patient, admission, visit, operation_note, physician_assessment,
    er_medicine, admission_history, nursing_note, dynamic_form, dynamic_form_field, investigation,
    medicine_request, multi_dosage, initial_assessment, braden_score, braden_intervention, braden_turn;
UPDATE hospital_settings SET hospitalname = 'St. Test Hospital', hospitaladdress = '12 Test Street', defaultunitoftemp = 'F';

INSERT INTO doctor VALUES ('D01', 'Asha Rao'), ('D02', 'Bala Nair');
INSERT INTO user_profile VALUES ('U01', 'Mary Joseph', 'MARY'), ('U02', 'John Paul', 'JOHN');
INSERT INTO patient VALUES
    (1001, 'Olivia Operated', 'F', '1980-01-15', NULL, NULL, NULL, NULL),
    (1002, 'Eric Emergency', 'M', '1975-06-20', NULL, NULL, NULL, NULL),
    (1003, 'Hana History', 'F', '1990-02-01', NULL, NULL, NULL, NULL),
    (1004, 'Victor Vitals', 'M', '1960-03-03', NULL, NULL, NULL, NULL),
    (1005, 'Nora Notes', 'F', '1985-07-07', NULL, NULL, NULL, NULL),
    (1006, 'Oscar Orders', 'M', '1970-09-09', NULL, NULL, NULL, NULL),
    (1007, 'Ines Initial', 'F', '1950-04-04', 'O+', 'Indian', 'Married', NULL),
    (1008, 'Brian Braden', 'M', '1945-05-05', NULL, NULL, NULL, NULL),
    (1009, 'Emma Empty', 'F', '2000-12-12', NULL, NULL, NULL, NULL);
INSERT INTO admission VALUES
    ('IP1003', 1003, '2026-05-01 09:00', 'D01', 'B-12'),
    ('IP1004', 1004, '2026-05-02 09:00', 'D01', 'B-14'),
    ('IP1005', 1005, '2026-06-01 07:00', 'D02', 'W-3'),
    ('IP1006', 1006, '2026-07-01 08:00', 'D01', 'W-5'),
    ('IP1007', 1007, '2026-07-10 08:00', 'D02', 'W-7'),
    ('IP1008', 1008, '2026-08-01 08:00', 'D02', 'ICU-1'),
    ('IP1009', 1009, '2026-09-01 08:00', 'D01', 'W-9');

INSERT INTO operation_note VALUES
    ('OT1', 1001, '2026-03-01 10:00', 'MH1', 'Appendectomy', 'D01'),
    ('OT2', 1001, '2026-03-05 11:00', 'MH2', 'Hernia repair', 'D02');

INSERT INTO physician_assessment VALUES (1002, 5001, '2', 'Smoker', 'Troponin', 'Y', 'Sinus rhythm', 'N', NULL);
INSERT INTO er_medicine VALUES (1002, 5001, '2026-04-10 10:15', 'Paracetamol 500mg', '1 tab', 'Oral', 'Dr. Asha Rao', 'U01', 'U02', '2026-04-10 10:30');

INSERT INTO admission_history (ip_no, pt_no, bdc_no, complaints, history, ahn_respiration, ahn_pulse, ahn_sbp, ahn_dbp,
    ahn_temprature, ahn_weight, generalexam, diagnosis, ahc_diet, ahn_cost, do_code, ahd_entrydate) VALUES
    ('IP1003', 1003, 'B-12', 'Chest pain', 'Hypertension', 18, 88, 120, 80, 99.5, 70, 'Stable', 'Angina', 'Soft diet', 5000, 'D01', '2026-05-01 10:00');
INSERT INTO admission_history (ip_no, pt_no, history, do_code, ahd_entrydate) VALUES
    ('IP1004', 1004, 'Fall at home', 'D01', '2026-05-02 10:00');

INSERT INTO nursing_note VALUES
    ('IP1005', '2026-06-01 08:00', 'Monitor', 'Patient comfortable', 'U01'),
    ('IP1005', '2026-06-01 14:00', 'Ambulate', 'Walked in corridor', 'U02'),
    ('IP1005', '2026-06-02 09:00', 'Review', 'Slept well', 'U01');
INSERT INTO dynamic_form VALUES (1, 1005, 'IP1005', '', 'NurseAssessment', 'IP', 'NA', 'D02', NULL, 'Nurse Assessment Form', '2026-06-01 09:00');
INSERT INTO dynamic_form_field VALUES (1, 1, 'Skin', 'Intact <dry>'), (1, 2, 'Mobility', 'With help');

INSERT INTO visit VALUES
    (0, 1006, 'IP1006', 3, '2026-06-30 09:00', 'D01', NULL, NULL),
    (6001, 1006, 'IP1006', 1, '2026-07-01 09:00', 'D01', NULL, NULL),
    (6002, 1006, 'IP1006', 2, '2026-07-03 09:00', 'D01', NULL, 'Drink plenty of fluids');
INSERT INTO investigation VALUES
    (6002, 'Investigation', 'PROCEDURE', '2026-07-03 09:00', 'ecg', NULL, 'D01'),
    (6002, 'Investigation', 'PROCEDURE', '2026-07-03 11:00', 'echo', 'urgent', 'D01');
INSERT INTO medicine_request (opn_key, itemcode, reqdate, dosage, genericname, medicinename, multiplefreq, route, period, periodtypedesc, total_qty, adv_status) VALUES
    (6001, 'CEF', '2026-07-01 10:00', '1', 'cefixime', 'taxim', 'false', 'Oral', 5, 'Days', 10, 1),
    (6002, 'PCM', '2026-07-03 12:00', '1', 'paracetamol', 'dolo', 'true', 'Oral', 5, 'Days', 10, 2),
    (6002, 'PAN', '2026-07-03 10:00', '1', 'pantoprazole', 'pan', 'false', 'Oral', 3, 'Days', 3, 0);
INSERT INTO multi_dosage VALUES (6002, 'PCM', 1, 'Morning', 5, 'D', 1), (6002, 'PCM', 2, 'Night', 5, 'D', 2);

INSERT INTO initial_assessment (ip_no, nac_type, nac_allergy, nac_vulner, nan_painscore, nac_nutritype, nac_nutricat, user_name) VALUES
    ('IP1007', 'admission', 'Penicillin', 'Elderly|Fall risk|Confused', 3, 'Oral', 'Normal', 'Mary Joseph');

INSERT INTO braden_score VALUES
    ('IP1008', '2026-08-01', 'M', 'Mobility: Ability to change and maintain own position', '2'),
    ('IP1008', '2026-08-03', 'E', 'Mobility: Ability to change and maintain own position', '3');
INSERT INTO braden_intervention VALUES ('IP1008', '2026-08-03', 'N', 'Heels Protected', 'Y');
INSERT INTO braden_turn VALUES ('IP1008', '2026-08-03', 'M', 'Back Care & Position changes', 'Left', 'Back', NULL, NULL, NULL, NULL);
