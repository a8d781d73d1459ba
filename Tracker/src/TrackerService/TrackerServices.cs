namespace Tracker.TrackerService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30128.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TrackerServicesSoap", Namespace="http://tempuri.org/")]
    public partial class TrackerServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback CurrentClientInfoOperationCompleted;
        private System.Threading.SendOrPostCallback ConfigurationClientOperationCompleted;
        private System.Threading.SendOrPostCallback GetApplicationIdOperationCompleted;
        private System.Threading.SendOrPostCallback GetCategoriesOperationCompleted;
        private System.Threading.SendOrPostCallback GetAuthenticationIdOperationCompleted;
        private System.Threading.SendOrPostCallback UploadVideoStreamWithDescriptionOperationCompleted;
        private System.Threading.SendOrPostCallback PostClientReportOperationCompleted;
        private System.Threading.SendOrPostCallback RegisterStatisticsV2OperationCompleted;
        private System.Threading.SendOrPostCallback CommunityInfoOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TrackerServices() {
            this.Url = global::Tracker.Properties.Settings.Default.Tracker_Tracker_TrackerServices;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true)
                            && (this.useDefaultCredentialsSetExplicitly == false))
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CurrentClientInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TrackerCurrentClientInfo CurrentClientInfo() {
            object[] results = this.Invoke("CurrentClientInfo", new object[0]);
            return ((TrackerCurrentClientInfo)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CurrentClientInfoAsync() {
            this.CurrentClientInfoAsync(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CurrentClientInfoAsync(object userState) {
            if ((this.CurrentClientInfoOperationCompleted == null)) {
                this.CurrentClientInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCurrentClientInfoOperationCompleted);
            }
            this.InvokeAsync("CurrentClientInfo", new object[0], this.CurrentClientInfoOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCurrentClientInfoOperationCompleted(object arg) {
            if ((this.CurrentClientInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CurrentClientInfoCompleted(this, new CurrentClientInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event CurrentClientInfoCompletedEventHandler CurrentClientInfoCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConfigurationClient", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ConfigurationClient() {
            object[] results = this.Invoke("ConfigurationClient", new object[0]);
            return ((System.Data.DataSet)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConfigurationClientAsync() {
            this.ConfigurationClientAsync(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConfigurationClientAsync(object userState) {
            if ((this.ConfigurationClientOperationCompleted == null)) {
                this.ConfigurationClientOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConfigurationClientOperationCompleted);
            }
            this.InvokeAsync("ConfigurationClient", new object[0], this.ConfigurationClientOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnConfigurationClientOperationCompleted(object arg) {
            if ((this.ConfigurationClientCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConfigurationClientCompleted(this, new ConfigurationClientCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event ConfigurationClientCompletedEventHandler ConfigurationClientCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetApplicationId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetApplicationId() {
            object[] results = this.Invoke("GetApplicationId", new object[0]);
            return ((string)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetApplicationIdAsync() {
            this.GetApplicationIdAsync(null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetApplicationIdAsync(object userState) {
            if ((this.GetApplicationIdOperationCompleted == null)) {
                this.GetApplicationIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetApplicationIdOperationCompleted);
            }
            this.InvokeAsync("GetApplicationId", new object[0], this.GetApplicationIdOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnGetApplicationIdOperationCompleted(object arg) {
            if ((this.GetApplicationIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetApplicationIdCompleted(this, new GetApplicationIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event GetApplicationIdCompletedEventHandler GetApplicationIdCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCategories", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetCategories(string CommunityKey) {
            object[] results = this.Invoke("GetCategories", new object[] {
                        CommunityKey});
            return ((System.Data.DataSet)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCategoriesAsync(string CommunityKey) {
            this.GetCategoriesAsync(CommunityKey, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetCategoriesAsync(string CommunityKey, object userState) {
            if ((this.GetCategoriesOperationCompleted == null)) {
                this.GetCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCategoriesOperationCompleted);
            }
            this.InvokeAsync("GetCategories", new object[] {
                        CommunityKey}, this.GetCategoriesOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnGetCategoriesOperationCompleted(object arg) {
            if ((this.GetCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCategoriesCompleted(this, new GetCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event GetCategoriesCompletedEventHandler GetCategoriesCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAuthenticationId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthenticationId(string username, string password) {
            object[] results = this.Invoke("GetAuthenticationId", new object[] {
                        username,
                        password});
            return ((string)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetAuthenticationIdAsync(string username, string password) {
            this.GetAuthenticationIdAsync(username, password, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetAuthenticationIdAsync(string username, string password, object userState) {
            if ((this.GetAuthenticationIdOperationCompleted == null)) {
                this.GetAuthenticationIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationIdOperationCompleted);
            }
            this.InvokeAsync("GetAuthenticationId", new object[] {
                        username,
                        password}, this.GetAuthenticationIdOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnGetAuthenticationIdOperationCompleted(object arg) {
            if ((this.GetAuthenticationIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAuthenticationIdCompleted(this, new GetAuthenticationIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event GetAuthenticationIdCompletedEventHandler GetAuthenticationIdCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadVideoStreamWithDescription", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UploadVideoStreamWithDescription(string Username, string Password, long TripId, string TrackName, string VideoName, string VideoURL, int DurationInSeconds, string Description, decimal Longitude, decimal Latitude, System.DateTime Recorded, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] VideoThumbnail) {
            this.Invoke("UploadVideoStreamWithDescription", new object[] {
                        Username,
                        Password,
                        TripId,
                        TrackName,
                        VideoName,
                        VideoURL,
                        DurationInSeconds,
                        Description,
                        Longitude,
                        Latitude,
                        Recorded,
                        VideoThumbnail});
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UploadVideoStreamWithDescriptionAsync(string Username, string Password, long TripId, string TrackName, string VideoName, string VideoURL, int DurationInSeconds, string Description, decimal Longitude, decimal Latitude, System.DateTime Recorded, byte[] VideoThumbnail) {
            this.UploadVideoStreamWithDescriptionAsync(Username, Password, TripId, TrackName, VideoName, VideoURL, DurationInSeconds, Description, Longitude, Latitude, Recorded, VideoThumbnail, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UploadVideoStreamWithDescriptionAsync(string Username, string Password, long TripId, string TrackName, string VideoName, string VideoURL, int DurationInSeconds, string Description, decimal Longitude, decimal Latitude, System.DateTime Recorded, byte[] VideoThumbnail, object userState) {
            if ((this.UploadVideoStreamWithDescriptionOperationCompleted == null)) {
                this.UploadVideoStreamWithDescriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadVideoStreamWithDescriptionOperationCompleted);
            }
            this.InvokeAsync("UploadVideoStreamWithDescription", new object[] {
                        Username,
                        Password,
                        TripId,
                        TrackName,
                        VideoName,
                        VideoURL,
                        DurationInSeconds,
                        Description,
                        Longitude,
                        Latitude,
                        Recorded,
                        VideoThumbnail}, this.UploadVideoStreamWithDescriptionOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnUploadVideoStreamWithDescriptionOperationCompleted(object arg) {
            if ((this.UploadVideoStreamWithDescriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadVideoStreamWithDescriptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event UploadVideoStreamWithDescriptionCompletedEventHandler UploadVideoStreamWithDescriptionCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PostClientReport", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string PostClientReport(string ReportType, string ReportText, string ReportSender) {
            object[] results = this.Invoke("PostClientReport", new object[] {
                        ReportType,
                        ReportText,
                        ReportSender});
            return ((string)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostClientReportAsync(string ReportType, string ReportText, string ReportSender) {
            this.PostClientReportAsync(ReportType, ReportText, ReportSender, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostClientReportAsync(string ReportType, string ReportText, string ReportSender, object userState) {
            if ((this.PostClientReportOperationCompleted == null)) {
                this.PostClientReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPostClientReportOperationCompleted);
            }
            this.InvokeAsync("PostClientReport", new object[] {
                        ReportType,
                        ReportText,
                        ReportSender}, this.PostClientReportOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnPostClientReportOperationCompleted(object arg) {
            if ((this.PostClientReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PostClientReportCompleted(this, new PostClientReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event PostClientReportCompletedEventHandler PostClientReportCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RegisterStatisticsV2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RegisterStatisticsV2(string applicationId, int tracksInDatabase, int tracksUploaded, string applicationVersion) {
            object[] results = this.Invoke("RegisterStatisticsV2", new object[] {
                        applicationId,
                        tracksInDatabase,
                        tracksUploaded,
                        applicationVersion});
            return ((string)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterStatisticsV2Async(string applicationId, int tracksInDatabase, int tracksUploaded, string applicationVersion) {
            this.RegisterStatisticsV2Async(applicationId, tracksInDatabase, tracksUploaded, applicationVersion, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RegisterStatisticsV2Async(string applicationId, int tracksInDatabase, int tracksUploaded, string applicationVersion, object userState) {
            if ((this.RegisterStatisticsV2OperationCompleted == null)) {
                this.RegisterStatisticsV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterStatisticsV2OperationCompleted);
            }
            this.InvokeAsync("RegisterStatisticsV2", new object[] {
                        applicationId,
                        tracksInDatabase,
                        tracksUploaded,
                        applicationVersion}, this.RegisterStatisticsV2OperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnRegisterStatisticsV2OperationCompleted(object arg) {
            if ((this.RegisterStatisticsV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterStatisticsV2Completed(this, new RegisterStatisticsV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event RegisterStatisticsV2CompletedEventHandler RegisterStatisticsV2Completed;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CommunityInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet CommunityInfo(string CommunityKey) {
            object[] results = this.Invoke("CommunityInfo", new object[] {
                        CommunityKey});
            return ((System.Data.DataSet)(results[0]));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CommunityInfoAsync(string CommunityKey) {
            this.CommunityInfoAsync(CommunityKey, null);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CommunityInfoAsync(string CommunityKey, object userState) {
            if ((this.CommunityInfoOperationCompleted == null)) {
                this.CommunityInfoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCommunityInfoOperationCompleted);
            }
            this.InvokeAsync("CommunityInfo", new object[] {
                        CommunityKey}, this.CommunityInfoOperationCompleted, userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCommunityInfoOperationCompleted(object arg) {
            if ((this.CommunityInfoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CommunityInfoCompleted(this, new CommunityInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <remarks/>
        public event CommunityInfoCompletedEventHandler CommunityInfoCompleted;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null)
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024)
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
