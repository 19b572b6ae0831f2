-- Tables read by the patient record page (src/Domain). Applied by ./run.sh on every start.
-- Numbers and flags that the page converts with the VB runtime are NOT NULL (see the design notes).

CREATE TABLE IF NOT EXISTS hospital_settings (
    hospitalname      text NOT NULL,
    hospitaladdress   text NOT NULL DEFAULT '',
    defaultunitoftemp char(1) NOT NULL DEFAULT 'C'   -- C or F
);
INSERT INTO hospital_settings (hospitalname, hospitaladdress, defaultunitoftemp)
SELECT 'General Hospital', '1 Hospital Road', 'C'
WHERE NOT EXISTS (SELECT 1 FROM hospital_settings);

CREATE TABLE IF NOT EXISTS doctor (
    do_code  text PRIMARY KEY,
    doc_name text NOT NULL
);

CREATE TABLE IF NOT EXISTS doctor_settings (
    do_code                     text PRIMARY KEY REFERENCES doctor,
    dynamicpageinsentencdisplay boolean NOT NULL DEFAULT false
);

CREATE TABLE IF NOT EXISTS user_profile (
    us_code       text PRIMARY KEY,
    user_name     text NOT NULL,
    usershortname text
);

CREATE TABLE IF NOT EXISTS patient (
    pt_no         bigint PRIMARY KEY,
    pt_name       text NOT NULL,
    pt_gender     char(1),            -- M, F, T or O
    pt_dob        date,
    bloodgroup    text,
    nationality   text,
    maritalstatus text,
    religion      text
);

CREATE TABLE IF NOT EXISTS admission (
    ip_no     text PRIMARY KEY,
    pt_no     bigint NOT NULL REFERENCES patient,
    admitdate timestamp NOT NULL,
    do_code   text REFERENCES doctor,
    bed       text
);

-- A consultation: an out-patient or ER visit, or a doctor's visit during an admission.
CREATE TABLE IF NOT EXISTS visit (
    opn_key           bigint PRIMARY KEY,
    pt_no             bigint NOT NULL REFERENCES patient,
    ip_no             text REFERENCES admission,
    slno              integer,
    vsd_date          timestamp NOT NULL,
    do_code           text REFERENCES doctor,
    othrinvestigation text,
    othradvice        text
);

CREATE TABLE IF NOT EXISTS operation_note (
    otnote_code text PRIMARY KEY,
    pt_no       bigint NOT NULL REFERENCES patient,
    ot_date     timestamp NOT NULL,
    onc_mhcode  text,
    mhc_desc    text,
    do_code     text REFERENCES doctor
);

CREATE TABLE IF NOT EXISTS physician_assessment (
    pt_no                  bigint NOT NULL,
    opn_key                bigint NOT NULL,
    erc_examtime           text,
    erc_othcadrisk         text,
    erc_labother           text,
    erc_ecg                char(1) NOT NULL DEFAULT 'N',
    erc_ecginterpretation  text,
    erc_xray               char(1) NOT NULL DEFAULT 'N',
    erc_xrayinterpretation text,
    PRIMARY KEY (pt_no, opn_key)
);

CREATE TABLE IF NOT EXISTS er_medicine (
    pt_no            bigint NOT NULL,
    opn_key          bigint NOT NULL,
    edittime         timestamp NOT NULL,
    fullmedicinename text,
    dosage           text,
    route            text,
    ordereddoc       text,
    checkedby        text,              -- user_profile.us_code
    givenby          text,              -- user_profile.us_code
    giventime        timestamp
);

-- History, physical examination and treatment plan written at admission.
CREATE TABLE IF NOT EXISTS admission_history (
    ip_no           text,
    pt_no           bigint NOT NULL,
    bdc_no          text,
    complaints      text,
    history         text,
    ahn_respiration integer NOT NULL DEFAULT 0,
    ahn_pulse       integer NOT NULL DEFAULT 0,
    ahn_sbp         integer NOT NULL DEFAULT 0,
    ahn_dbp         integer NOT NULL DEFAULT 0,
    ahn_temprature  numeric NOT NULL DEFAULT 0,
    ahn_weight      numeric NOT NULL DEFAULT 0,
    generalexam     text,
    diagnosis       text,
    ahc_isolation   text,
    ahc_vitalsign   text,
    ahc_diet        text,
    ahc_activity    text,
    ahc_plan        text,
    ahn_cost        numeric,
    do_code         text,
    ahd_entrydate   timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS nursing_note (
    ip_no         text NOT NULL,
    nn_date       timestamp NOT NULL,
    planof_action text,
    nursing_note  text,
    us_code       text
);

-- Saved dynamic forms (such as the nurse assessment) and their fields.
CREATE TABLE IF NOT EXISTS dynamic_form (
    dfc_slno    integer PRIMARY KEY,
    pt_no       bigint NOT NULL,
    ip_no       text,
    ho_code     text NOT NULL DEFAULT '',
    screen_code text NOT NULL,
    enc_type    text NOT NULL,          -- IP or OP
    edn_type    text NOT NULL,
    do_code     text,
    dfn_opnkey  bigint,
    edc_repkey  text,                   -- the form's title
    saved_date  timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS dynamic_form_field (
    dfc_slno    integer NOT NULL REFERENCES dynamic_form,
    field_order integer NOT NULL,
    label       text NOT NULL,
    value       text
);

-- Investigations requested in a visit: inv_type is Investigation or LAB.
CREATE TABLE IF NOT EXISTS investigation (
    opn_key     bigint NOT NULL,
    inv_type    text NOT NULL,
    procname    text NOT NULL DEFAULT '',
    reqdate     timestamp,
    description text,
    remarks     text,
    do_code     text
);

CREATE TABLE IF NOT EXISTS medicine_request (
    opn_key        bigint NOT NULL,
    itemcode       text,
    reqdate        timestamp,
    dosage         text,
    genericname    text,
    medicinename   text,
    multiplefreq   text NOT NULL DEFAULT 'false',
    frequency      text,
    route          text,
    periodtype     text,
    period         numeric,
    periodtypedesc text,
    remarks        text,
    total_qty      numeric,
    adv_status     integer NOT NULL DEFAULT 0  -- 1 Stop, 2 Continue, 3 Stop After Course, 4 Stat & Continue, 5 Stat
);

CREATE TABLE IF NOT EXISTS multi_dosage (
    opn_key        bigint NOT NULL,
    itemcode       text NOT NULL,
    slno           integer NOT NULL,
    mutidosagedesc text,
    period         numeric,
    periodtype     text,
    dose           numeric NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS initial_assessment (
    ip_no                  text NOT NULL,
    nac_type               text NOT NULL,   -- admission
    admissiondiagonisedesc text,
    prehistorydesc         text,
    dischargediagonisedesc text,
    nac_ambstatus          text,
    nac_appearance         text,
    nac_allergy            text,
    nac_infect             text,
    nac_isolation          text,
    nac_restraint          text,
    nac_orddocode          text,
    nac_consentof          text,
    nac_vulner             text,            -- choices joined by |
    nan_bradenscore        integer,
    nan_painscore          integer,         -- 0 to 5
    nac_orientedto         text,            -- choices joined by |
    nan_comascore          integer,
    nac_nutritype          text,
    nac_nutricat           text,
    nac_nutricatrem        text,
    nac_feed               text,
    nac_hygiene            text,
    nac_elimination        text,
    nac_rehabpattern       text,
    nac_vitals             text,
    nac_fluidbal           text,
    nac_recreation         text,            -- choices joined by |
    nac_habits             text,            -- choices joined by |
    nac_presenceof         text,            -- choices joined by |
    nac_valuables          text,
    nac_educate            text,
    nac_educaterem         text,
    nac_referal            text,
    nac_refdet             text,
    user_name              text
);

-- Braden risk assessment: category scores, nursing interventions and turning, per date and shift (M, E, N).
CREATE TABLE IF NOT EXISTS braden_score (
    ip_no     text NOT NULL,
    br_date   date NOT NULL,
    shift     char(1) NOT NULL,
    brn_desc  text NOT NULL,
    brn_score text
);

CREATE TABLE IF NOT EXISTS braden_intervention (
    ip_no     text NOT NULL,
    br_date   date NOT NULL,
    shift     char(1) NOT NULL,
    nur_desc  text NOT NULL,
    nur_score text
);

CREATE TABLE IF NOT EXISTS braden_turn (
    ip_no    text NOT NULL,
    br_date  date NOT NULL,
    shift    char(1) NOT NULL,
    turndesc text NOT NULL,
    turn_2   text,
    turn_4   text,
    turn_6   text,
    turn_8   text,
    turn_10  text,
    turn_12  text
);
