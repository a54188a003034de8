/*
 * Imports a laboratory report supplied as a CDA XML document into exam-result records.
 * EsitiRefertiDALC hands each document to a new CDALaboratoryImport, whose ImportaRefertoCDA reads
 * the header, finds the patient by fiscal code and keeps the patient record in a field. It then
 * walks each examination in the document. SearchEsame tries three lookups to find an existing
 * result row and falls back to Crea_Nuovo_Esito, which builds a new row from the service tables.
 * The analytes read from the CDA are serialised into nota_esito, and the row is updated or
 * inserted on the shared Utils.oGB.MyDB connection.
 */
using valvivex.Integra.DAL.Exceptions;
using valvivex.Integra.Model.AttiClinici.Referti;
using valvivex.Integra.Model.Entita;
using DFDDB_core;
using DFDDB_core.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using valvivex.CDA.Data;
using valvivex.Integra.Exceptions;
using valvivex.CDA.Reader;

namespace valvivex.Integra.DAL.DFD.DALC
{
    /// <summary>
    /// Classe che espone i metodi per gestire gli esiti/refertii dell'integra
    /// </summary>
    public class EsitiRefertiDALC : DALCBase
    {

        /// <summary>
        /// Processo di importazione degli esiti da CDA
        /// </summary>
        /// <param name="CDAdocument"></param>
        internal void ImportaReferto(XDocument CDAdocument)
        {
            // A new importer is created for each call, so its patient field and its generated guid
            // belong to this document only.
            new CDALaboratoryImport().ImportaRefertoCDA(CDAdocument);
        }
    }

    /// <summary>
    /// The patient lookup in ImportaRefertoCDA must complete before SearchEsame runs, because
    /// Crea_Nuovo_Esito reads the stored patient.
    /// </summary>
    internal class CDALaboratoryImport : CDAImporter
    {
        private Record_Assistito_Anagrafica paziente;
        /// <summary>
        /// Generated once per importer instance, so every new result that Crea_Nuovo_Esito creates
        /// during one import shares this id.
        /// </summary>
        private Guid guid_prescrizione = Guid.NewGuid();

        /// <summary>
        /// Ciclo di importazione dalla struttura CDA R2 Lab
        /// </summary>
        /// <param name="CDAdoc"></param>
        internal override void ImportaRefertoCDA(System.Xml.Linq.XDocument CDAdoc)
        {
            if (CDAdoc == null)
            {
                throw new DALException(DALException.ExceptionCode.INVALID_INPUT_PARAM);
            }

            valvivex.CDA.Reader.CDAItems HDRitems; string DataStampaReferto; string DataRicezioneReferto;
            string codiceFiscalePaziente = "";
            var cda = new CDALaboratoryReportData(CDAdoc);

            // ReadHeader fills the header items and the two report dates. The dates are
            // overwritten again on every ReadExamination call.
            cda.ReadHeader(out HDRitems, out DataStampaReferto, out DataRicezioneReferto);

            // GetByKey falls back to an empty string when the key is missing, so an absent fiscal
            // code reaches the check below instead of throwing.
            codiceFiscalePaziente = HDRitems.GetByKey(PublicCatalogs.DocumentHeaderFields.Patient_CF, String.Empty).Value;
            if (String.IsNullOrEmpty(codiceFiscalePaziente))
            {
                throw new DALException(DALException.ExceptionCode.INTDFD_14021, ": il codice fiscale non è stato trovato");
            }
            paziente = new Record_Assistito_Anagrafica();
            paziente.Search(codiceFiscalePaziente, null, null, null, null, ref Utils.oGB.MyDB);
            // rc "NF" and any other non-OK rc both raise INTDFD_14021 with the fiscal code, but
            // with different inner messages.
            if (paziente.rc == "NF")
            {
                throw new DALException(new Exception(String.Concat("Non esiste un paziente con codice fiscale ", codiceFiscalePaziente, " nell'archivio selezionato")), DALException.ExceptionCode.INTDFD_14021, codiceFiscalePaziente);
            }
            else if (paziente.rc != "OK")
            {
                throw new DALException(new Exception(paziente.rc), DALException.ExceptionCode.INTDFD_14021, codiceFiscalePaziente);
            }

            CDAItems examinationDataComp;
            List<CDAItems> analitaItemsCollection;
            Record_Esami_Esiti esame = new Record_Esami_Esiti();

            // ReadExamination yields one examination per iteration, with its own data and its list
            // of analyte item sets, until it returns false.
            while (cda.ReadExamination(out examinationDataComp, out analitaItemsCollection, out DataStampaReferto, out DataRicezioneReferto))
            {
                esame = SearchEsame(examinationDataComp, HDRitems);
                List<analita> result = new List<analita>();
                // oTipo is set to "A" on the exam's result object whether the exam was loaded or
                // newly created, overriding the "E" that Crea_Nuovo_Esito may have set.
                esito esitoCompositoDaSalvare = esame.myEsito; esitoCompositoDaSalvare.oTipo = "A";

                if ((analitaItemsCollection != null) && (analitaItemsCollection.Count > 0))
                {
                    // globalFlag becomes true at the first analyte whose abnormal flag is "S".
                    // After that, getAbnormalFlag is not called for the remaining analytes,
                    // although every analyte is still read and added.
                    Boolean globalFlag = false;
                    foreach (CDAItems analitaItems in analitaItemsCollection)
                    {
                        analita analitaLetto = LeggiAnalita(analitaItems);
                        result.Add(analitaLetto);
                        if (!globalFlag)
                        {
                            globalFlag = valvivex.CDA.Reader.Utils.getAbnormalFlag(analitaItems, analitaLetto.oEsito) == "S";
                        }
                    }
                    // With analytes, the exam result is reduced to "S" or an empty string.
                    esame.esito = globalFlag ? "S" : ""; // esito non fuori range
                }
                else
                {
                    // Without analyte items, the examination itself is read as a single analyte.
                    // Its abnormal flag is copied to esame.esito as returned, not reduced to "S"
                    // or empty.
                    analita analitaLetto = LeggiAnalita(examinationDataComp);
                    result.Add(analitaLetto);
                    esame.esito = valvivex.CDA.Reader.Utils.getAbnormalFlag(examinationDataComp, analitaLetto.oEsito);
                }

                if (result.Count > 0)
                {
                    // The analytes read from the CDA replace oAnalita, so any analytes preset by
                    // Crea_Nuovo_Esito are not what gets serialised into nota_esito.
                    esitoCompositoDaSalvare.oAnalita = result.ToArray(); esame.nota_esito = esitoCompositoDaSalvare.getXml();
                    // rc "OK" here comes from a successful Load_Record in SearchEsame, so the
                    // stored row is updated. Any other rc leads to an insert.
                    if (esame.rc == "OK")
                    {
                        esame.Update(ref Utils.oGB.MyDB, true);
                    }
                    else
                    {
                        esame.Insert(ref Utils.oGB.MyDB, true); // forzo il salvataggio dell'utente
                    }
                    if (esame.rc != "OK")
                    {
                        // A failed save is raised as a plain Exception naming the exam and the rc.
                        // It is not caught in this method, so it ends the import at this
                        // examination.
                        throw new Exception(String.Concat("Non è stato possibile salvare l'esito dell'esame ", esame.nome, " ", Environment.NewLine, " ", esame.rc));
                    }
                }
            }
        }



        /// <summary>
        /// Lettura dei dati dell'esame presenti in un determinato documento di referto
        /// </summary>
        /// <param name="AnalitaItems"></param>
        /// <returns></returns>
        private static analita LeggiAnalita(valvivex.CDA.Reader.CDAItems AnalitaItems)
        {
            // Every field falls back to an empty string when its key is absent. The reference text
            // is built by getRangeString from the item's reference ranges.
            return new analita()
            {
                oNome = AnalitaItems.GetByKey(PublicCatalogs.ExaminationFields.Description, String.Empty).Value,
                oCodice = AnalitaItems.GetByKey(PublicCatalogs.ExaminationFields.Code, String.Empty).Value,
                oEsito = AnalitaItems.GetByKey(PublicCatalogs.ExaminationFields.Result, String.Empty).Value,
                oMisura = AnalitaItems.GetByKey(PublicCatalogs.ExaminationFields.UnitOfMeasure, String.Empty).Value,
                oFlag = AnalitaItems.GetByKey(PublicCatalogs.ExaminationFields.AbnormalFlag, String.Empty).Value,
                oRiferimento = valvivex.CDA.Reader.Utils.getRangeString(AnalitaItems) // sinottico dei valori di riferimento (da estrarre dalle referenceRange)
            };
        }








        /// <summary>
        /// Lettura dei dati dell'esame presenti in un determinato documento di referto
        /// </summary>
        /// <param name="examinationDataComp"></param>
        /// <param name="HDRitems"></param>
        /// <returns></returns>
        private Record_Esami_Esiti SearchEsame(valvivex.CDA.Reader.CDAItems examinationDataComp, valvivex.CDA.Reader.CDAItems HDRitems)
        {
            try
            {
                // Three lookups run in order, and each runs only while esame.rc is still not "OK":
                // by document id, then by a 15-character electronic number, then by the SSN
                // number. A match is always restricted to the examination's regional code.
                Record_Esami_Esiti esame = new Record_Esami_Esiti();
                var codiceRefertoSole = HDRitems.GetByKey(PublicCatalogs.DocumentHeaderFields.Document_Id, String.Empty).Value;
                var codiceRefertoSole1_5 = HDRitems.GetByKey(PublicCatalogs.OID.NumeroRicettaElettronico, String.Empty).Value;
                var codiceReferto = HDRitems.GetByKey(PublicCatalogs.OID.NumeroRicettaSSN, String.Empty).Value;
                // When the header has no effective time, today's date in yyyyMMdd form is used as
                // the default string.
                var DataRefertoSole = HDRitems.GetByKey(PublicCatalogs.DocumentHeaderFields.Document_EffectiveTime, DateTime.Now.ToString("yyyyMMdd")).Value;
                var DescrizioneEsame = examinationDataComp.GetByKey(PublicCatalogs.ExaminationFields.Description, String.Empty).Value;
                var CodiceRegEsame = examinationDataComp.GetByKey(PublicCatalogs.ExaminationFields.Code, String.Empty).Value;

                string sql = "";
                DataView wDV = null;

                if (!String.IsNullOrEmpty(codiceRefertoSole))
                {
                    sql = String.Concat("SELECT * FROM fpf_esami_esiti where codice_referto_sole = ", codiceRefertoSole.SQLString(), " and codice_reg = ", CodiceRegEsame.SQLString());
                    if ((Utils.oGB.MyDB.getView(ref wDV, sql, "fpf_esami_esiti") == "OK") && (wDV.Count > 0))
                        esame.Load_Record(wDV, ref Utils.oGB.MyDB);
                }

                // The 15-character value is split into its first 5 and last 10 characters. For
                // example, "ABCDE0123456789" gives "ABCDE" and "0123456789", which are compared
                // with estremi_1 and estremi_2 of fpf_esami.
                if ((esame.rc != "OK") && !String.IsNullOrEmpty(codiceRefertoSole1_5) && (codiceRefertoSole1_5.Length == 15))
                {
                    // NNNNNRRRRRRRRRR
                    var p1_5 = codiceRefertoSole1_5.Substring(0, 5);
                    var p6_15 = codiceRefertoSole1_5.Substring(5, 10);
                    sql = String.Concat("SELECT ES.* FROM fpf_esami_esiti ES LEFT JOIN fpf_esami EX ON ES.id = EX.rowguid WHERE EX.estremi_1 = ", p1_5.SQLString(), " AND EX.estremi_2 = ", p6_15.SQLString(), " AND ES.codice_reg = ", CodiceRegEsame.SQLString(), " ");
                    if ((Utils.oGB.MyDB.getView(ref wDV, sql, "fpf_esami_esiti") == "OK") && (wDV.Count > 0))
                        esame.Load_Record(wDV, ref Utils.oGB.MyDB);
                }

                // Lettura da codice referto (Questo valore passa per Regione che lo riformatta toglcendo gli eventuali '+' o zero di riempimento a sinistra)
                if ((esame.rc != "OK") && !String.IsNullOrEmpty(codiceReferto))
                {
                    String parte1 = ""; String parte2 = "";
                    // An 18-character value gives characters 1–5 and 8–17, skipping index 0 and
                    // indexes 6–7. A 16-character value gives characters 0–4 and 6–15, skipping
                    // index 5.
                    if (codiceReferto.Length == 18) // NNNN+NNNNNRRRRRRRRRR
                    {
                        parte1 = codiceReferto.Substring(1, 5);
                        parte2 = codiceReferto.Substring(8, 10);
                    }
                    else if (codiceReferto.Length == 16) // NNNNN+RRRRRRRRRR
                    {
                        parte1 = codiceReferto.Substring(0, 5);
                        parte2 = codiceReferto.Substring(6, 10);
                    }
                    sql = String.Concat("SELECT ES.* FROM fpf_esami_esiti ES LEFT JOIN fpf_esami EX ON ES.id = EX.rowguid WHERE EX.estremi_1 = ", parte1.SQLString(), " AND EX.estremi_2 = ", parte2.SQLString(), " AND ES.codice_reg = ", CodiceRegEsame.SQLString(), " ");
                    // For any other length parte1 stays empty, and the query is skipped because
                    // the empty check comes first in the condition.
                    if ((parte1 != "") && (Utils.oGB.MyDB.getView(ref wDV, sql, "fpf_esami_esiti") == "OK") && (wDV.Count > 0))
                        esame.Load_Record(wDV, ref Utils.oGB.MyDB);
                }

                // When no lookup matched, a new result is built, and the caller will insert it
                // instead of updating.
                if (esame.rc != "OK")
                {
                    esame = Crea_Nuovo_Esito(DescrizioneEsame, CodiceRegEsame);
                }

                // Aggiornamento delle informazioni che talvolta possono variare come il codice referto li forzo a quelli dell'archivio
                esame.codice_referto_sole = codiceRefertoSole; // Obsoleto, il codice sole è riversato in ID come da linee guida SOLE.
                DateTime wDate;
                // The report date falls back to the current time when the header value cannot be
                // parsed.
                if (valvivex.CDA.Reader.Extensions.TryToLocalDateTime(DataRefertoSole, out wDate))
                {
                    esame.data = wDate;
                }
                else
                {
                    esame.data = DateTime.Now;
                }
                return esame;
            }
            catch (Exception exc)
            {
                // Any failure during lookup or creation is raised again as a plain Exception whose
                // message starts with the fixed prefix.
                throw new Exception(String.Concat("Impossibile trovare l'esame: ", exc.Message));
            }
        }


        /// <summary>
        /// In questa fase si deve creare il nuovo esito per l'esame selezionato dall'operatore
        /// </summary>
        /// <returns></returns>
        private Record_Esami_Esiti Crea_Nuovo_Esito(string DescrizioneEsame, string CodiceRegEsame)
        {
            // Ricavo tutte le informazioni dalla tabella delle prestazioni per codice regionale selezionato
            // Se non lo trovo creo un esame fittizzio
            Record_tab_prestazioni prestazione = new Record_tab_prestazioni();
            // The service is read by regional code with the fixed arguments shown. On any rc other
            // than "OK", an empty record is used instead, so the service-derived fields below take
            // that record's defaults.
            prestazione.ReadByCodiceRegionale(CodiceRegEsame, "00", DateTime.MinValue, "", ref Utils.oGB.MyDB);
            if (prestazione.rc != "OK")
                prestazione = new Record_tab_prestazioni();
            Record_Esami_Esiti nuovoEsito = new Record_Esami_Esiti();
            // The new result takes the importer's shared guid as its id and the patient's rowguid
            // as codice. This is why the patient must already be loaded.
            nuovoEsito.id = guid_prescrizione;
            nuovoEsito.branca = prestazione.branca;
            nuovoEsito.codice = paziente.rowguid;
            nuovoEsito.codice_dm96 = prestazione.codice;
            nuovoEsito.codice_reg = CodiceRegEsame;
            nuovoEsito.nome = DescrizioneEsame;
            nuovoEsito.pezzi = 1;
            nuovoEsito.tipo = "LA";
            esito esitoComposto = new esito();
            // Without table analytes the result type stays "E". It becomes "A" only when the
            // analyte table returns rows.
            esitoComposto.oTipo = "E"; // se non ci sono analiti è un esito cartaceo
            DataView wDV = null;

            String argomentoPerQuery = "";
            // The analyte table is searched by the service's databank code when present, otherwise
            // by the regional code. With neither value, no query runs.
            if (!String.IsNullOrEmpty(prestazione.codice_banca_dati))
            {
                argomentoPerQuery = String.Concat("SELECT * from tab_analiti where codice_banca_dati_prestazione = ", prestazione.codice_banca_dati.SQLString(), " order by ordine");
            }
            else if (!String.IsNullOrEmpty(CodiceRegEsame))
            {
                argomentoPerQuery = String.Concat("SELECT * from tab_analiti where codice_regionale = ", CodiceRegEsame.SQLString(), " order by ordine");
            }

            if (!String.IsNullOrEmpty(argomentoPerQuery))
            {
                // Rows are read in ordine order, and each one becomes an analyte with only its
                // code, name and reference text filled in.
                if ((Utils.oGB.MyDB.getView(ref wDV, argomentoPerQuery, "tab_analiti") == "OK") && (wDV.Count > 0))
                {
                    nuovoEsito.analiti = new List<analita>();
                    for (int i = 0; i <= wDV.Count - 1; i++)
                    {
                        analita analitaDaTabella = new analita()
                        {
                            oCodice = wDV.getStringValue(i, "codice_analita", true),
                            oNome = wDV.getStringValue(i, "descrizione_analita", true),
                            oRiferimento = wDV.getStringValue(i, "riferimento", true) // sinottico dei valori di riferimento
                        };
                        nuovoEsito.analiti.Add(analitaDaTabella);
                    }
                    esitoComposto.oTipo = "A"; // è un esito composto
                    esitoComposto.oAnalita = nuovoEsito.analiti.ToArray();
                }
            }
            // nota_esito and myEsito are both set so that the caller can take myEsito and
            // serialise it again after adding the CDA analytes.
            nuovoEsito.nota_esito = esitoComposto.getXml();
            nuovoEsito.myEsito = esitoComposto;
            return nuovoEsito;
        }

    }
}
