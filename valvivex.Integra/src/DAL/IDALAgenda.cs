/*
 * Contract that reads appointments for a start and end date pair.
 */
using valvivex.Integra.Model.CustomTypes;
using System;
using System.Collections.Generic;

namespace valvivex.Integra.DAL
{
    public interface IDALAgenda
    {

        List<Appuntamento> GetAppuntamenti(DateTime startDate, DateTime endDate);
    }
}
