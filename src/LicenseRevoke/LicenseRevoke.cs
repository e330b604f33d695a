namespace GalroFen.Web.LicenseRevoke {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LicenceRevokeSoap", Namespace="http://customers.softwarevendor.example/Public/Licensing")]
    public partial class LicenceRevoke : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback RevokeInitiateOperationCompleted;
        
        private System.Threading.SendOrPostCallback RevokeVerifyOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public LicenceRevoke() {
            this.Url = global::GalroFen.Web.Properties.Settings.Default.WebRequest_LicenceRevoke;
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
        
        /// <remarks/>
        public event RevokeInitiateCompletedEventHandler RevokeInitiateCompleted;
        
        /// <remarks/>
        public event RevokeVerifyCompletedEventHandler RevokeVerifyCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://customers.softwarevendor.example/Public/Licensing/RevokeInitiate", RequestNamespace="http://customers.softwarevendor.example/Public/Licensing", ResponseNamespace="http://customers.softwarevendor.example/Public/Licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RevokeInitiate([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xmlfile) {
            object[] results = this.Invoke("RevokeInitiate", new object[] {
                        xmlfile});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void RevokeInitiateAsync(byte[] xmlfile) {
            this.RevokeInitiateAsync(xmlfile, null);
        }
        
        /// <remarks/>
        public void RevokeInitiateAsync(byte[] xmlfile, object userState) {
            if ((this.RevokeInitiateOperationCompleted == null)) {
                this.RevokeInitiateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRevokeInitiateOperationCompleted);
            }
            this.InvokeAsync("RevokeInitiate", new object[] {
                        xmlfile}, this.RevokeInitiateOperationCompleted, userState);
        }
        
        private void OnRevokeInitiateOperationCompleted(object arg) {
            if ((this.RevokeInitiateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RevokeInitiateCompleted(this, new RevokeInitiateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://customers.softwarevendor.example/Public/Licensing/RevokeVerify", RequestNamespace="http://customers.softwarevendor.example/Public/Licensing", ResponseNamespace="http://customers.softwarevendor.example/Public/Licensing", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] RevokeVerify([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xmlfile) {
            object[] results = this.Invoke("RevokeVerify", new object[] {
                        xmlfile});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void RevokeVerifyAsync(byte[] xmlfile) {
            this.RevokeVerifyAsync(xmlfile, null);
        }
        
        /// <remarks/>
        public void RevokeVerifyAsync(byte[] xmlfile, object userState) {
            if ((this.RevokeVerifyOperationCompleted == null)) {
                this.RevokeVerifyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRevokeVerifyOperationCompleted);
            }
            this.InvokeAsync("RevokeVerify", new object[] {
                        xmlfile}, this.RevokeVerifyOperationCompleted, userState);
        }
        
        private void OnRevokeVerifyOperationCompleted(object arg) {
            if ((this.RevokeVerifyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RevokeVerifyCompleted(this, new RevokeVerifyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void RevokeInitiateCompletedEventHandler(object sender, RevokeInitiateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RevokeInitiateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RevokeInitiateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void RevokeVerifyCompletedEventHandler(object sender, RevokeVerifyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RevokeVerifyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RevokeVerifyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
