using System;
using valvivex.Integra.Exceptions;

namespace valvivex.Integra.DAL.DFD.Exceptions {
  /// <summary>
  /// Questo tipo di eccezione deve essere sollevato quando si verificano problemi durante il recupero
  /// di dati da Dfd-Fpf.
  /// </summary>
  public class DFDDALException: IntegraException {
    public enum ExceptionCode {
      /// <summary>
      /// Si è verificato un errore imprevisto durante la gestione dei dati utilizzati dall'applicativo.
      /// </summary>
      INTDFDDAL_02000,
      /// <summary>
      /// Inserimento/aggiornamento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.
      /// </summary>
      INTDFDDAL_02010,
      /// <summary>
      /// Inserimento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.
      /// </summary>
      INTDFDDAL_02020,
      /// <summary>
      /// Aggioramento del paziente: {0} {1}, cod fiscale: {2} non effettuato. Errore riscontrato: {3}.
      /// </summary>
      INTDFDDAL_02030,
      /// <summary>
      /// Si è verificato un'errore imprevisto durante la gestione dei dati relativi al paziente {0} {1}, cod fiscale: {2}.
      /// </summary>
      INTDFDDAL_02040,
      /// <summary>
      /// Inserimento del paziente: {0} {1}, cod fiscale: {2} non effettuato.
      /// </summary>
      INTDFDDAL_02050,
      /// <summary>
      /// Si è verificato un'errore imprevisto durante il recupero dei dati relativi al paziente {0} {1}, cod fiscale: {2}.
      /// </summary>
      INTDFDDAL_02060,
      /// <summary>
      /// Si è verificato un'errore imprevisto durante il recupero dell'elenco dei pazienti.
      /// </summary>
      INTDFDDAL_02070
    }

    public DFDDALException(Enum code, params string[] paramsDescr)
      : base (code, paramsDescr) {
    }

    public DFDDALException(System.Exception innerException, Enum code, params string[] paramsDescr)
      : base(innerException, code, paramsDescr) {
    }
  }
}
