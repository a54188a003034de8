/*
 * REST-side types of the service. ResponseBaseRest is the data-contract base of REST responses,
 * with change notification for bindings; the parameter and status classes declare no members.
 */
namespace valvivex.CareMap.Presentation.HSRest {
    using System.ComponentModel;

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/HealthPlatform.Web.Services.VALVIVEXService.Responses")]
    public class ResponseBaseRest : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Derived types call this from their setters with the property name; with no subscriber
        /// the null check skips the event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class PatientsStatus {
    }

    public class PatientsCampaignStatus {
    }

    public class Campaigns {
    }

    public class GetTokenParameter {
    }

    public class ChangePWDParameter {
    }

    public class ImportPatientParameter {
    }

    public class GetImportPatientsStatusParameter {
    }

    public class NotificationsToSendParameter {
    }

    public class BaseJwtParameter {
    }

    public class GetNotificationCampaignStatusParameter {
    }
}
