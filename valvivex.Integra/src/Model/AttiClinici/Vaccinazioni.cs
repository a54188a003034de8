/*
 * Declares member-less model classes; VaccinazioneCollection is a plain List of Vaccinazione.
 */
using System.Collections.Generic;

namespace valvivex.Integra.Model.AttiClinici.Vaccinazioni
{
    public class Vaccinazione { }

    public class VaccinazioneCollection : List<Vaccinazione> { }

    public class FiltroVaccinazione { }
}
