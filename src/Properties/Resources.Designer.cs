namespace PartsBin.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PartsBin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccessError {
            get {
                return ResourceManager.GetString("AccessError", resourceCulture);
            }
        }
        
        internal static string AddFailed {
            get {
                return ResourceManager.GetString("AddFailed", resourceCulture);
            }
        }
        
        internal static string AdditionalData {
            get {
                return ResourceManager.GetString("AdditionalData", resourceCulture);
            }
        }
        
        internal static string AddObjectError {
            get {
                return ResourceManager.GetString("AddObjectError", resourceCulture);
            }
        }
        
        internal static string AlertCountError {
            get {
                return ResourceManager.GetString("AlertCountError", resourceCulture);
            }
        }
        
        internal static string AlertError {
            get {
                return ResourceManager.GetString("AlertError", resourceCulture);
            }
        }
        
        internal static string AlreadyProcessed {
            get {
                return ResourceManager.GetString("AlreadyProcessed", resourceCulture);
            }
        }
        
        internal static string BackupActionMsg {
            get {
                return ResourceManager.GetString("BackupActionMsg", resourceCulture);
            }
        }
        
        internal static string BackupFailed {
            get {
                return ResourceManager.GetString("BackupFailed", resourceCulture);
            }
        }
        
        internal static string BackupSuccess {
            get {
                return ResourceManager.GetString("BackupSuccess", resourceCulture);
            }
        }
        
        internal static string BadURL {
            get {
                return ResourceManager.GetString("BadURL", resourceCulture);
            }
        }
        
        internal static string CannotBeUndone {
            get {
                return ResourceManager.GetString("CannotBeUndone", resourceCulture);
            }
        }
        
        internal static string CannotDelete {
            get {
                return ResourceManager.GetString("CannotDelete", resourceCulture);
            }
        }
        
        internal static string CannotModify {
            get {
                return ResourceManager.GetString("CannotModify", resourceCulture);
            }
        }
        
        internal static string CannotModifyOrDelete {
            get {
                return ResourceManager.GetString("CannotModifyOrDelete", resourceCulture);
            }
        }
        
        internal static string CannotUndo {
            get {
                return ResourceManager.GetString("CannotUndo", resourceCulture);
            }
        }
        
        internal static string ClipboardEmpty {
            get {
                return ResourceManager.GetString("ClipboardEmpty", resourceCulture);
            }
        }
        
        internal static string CopyFailed {
            get {
                return ResourceManager.GetString("CopyFailed", resourceCulture);
            }
        }
        
        internal static string CountAlertErrorMsg {
            get {
                return ResourceManager.GetString("CountAlertErrorMsg", resourceCulture);
            }
        }
        
        internal static string CountZeroWarning {
            get {
                return ResourceManager.GetString("CountZeroWarning", resourceCulture);
            }
        }
        
        internal static string DatabaseError {
            get {
                return ResourceManager.GetString("DatabaseError", resourceCulture);
            }
        }
        
        internal static string DataFormatError {
            get {
                return ResourceManager.GetString("DataFormatError", resourceCulture);
            }
        }
        
        internal static string DBCloneError {
            get {
                return ResourceManager.GetString("DBCloneError", resourceCulture);
            }
        }
        
        internal static string DBCreateError {
            get {
                return ResourceManager.GetString("DBCreateError", resourceCulture);
            }
        }
        
        internal static string DBExecuteError {
            get {
                return ResourceManager.GetString("DBExecuteError", resourceCulture);
            }
        }
        
        internal static string DBInitializeError {
            get {
                return ResourceManager.GetString("DBInitializeError", resourceCulture);
            }
        }
        
        internal static string DBNotFound {
            get {
                return ResourceManager.GetString("DBNotFound", resourceCulture);
            }
        }
        
        internal static string DBOpenError {
            get {
                return ResourceManager.GetString("DBOpenError", resourceCulture);
            }
        }
        
        internal static string DeleteFailed {
            get {
                return ResourceManager.GetString("DeleteFailed", resourceCulture);
            }
        }
        
        internal static string DeleteWarning {
            get {
                return ResourceManager.GetString("DeleteWarning", resourceCulture);
            }
        }
        
        internal static string ErrorMsg {
            get {
                return ResourceManager.GetString("ErrorMsg", resourceCulture);
            }
        }
        
        internal static string FileExists {
            get {
                return ResourceManager.GetString("FileExists", resourceCulture);
            }
        }
        
        internal static string FileNotExists {
            get {
                return ResourceManager.GetString("FileNotExists", resourceCulture);
            }
        }
        
        internal static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        internal static string InformationMsg {
            get {
                return ResourceManager.GetString("InformationMsg", resourceCulture);
            }
        }
        
        internal static string InputRequestMsg {
            get {
                return ResourceManager.GetString("InputRequestMsg", resourceCulture);
            }
        }
        
        internal static string InvalidFile {
            get {
                return ResourceManager.GetString("InvalidFile", resourceCulture);
            }
        }
        
        internal static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }
        
        internal static string InvalidSearchInput {
            get {
                return ResourceManager.GetString("InvalidSearchInput", resourceCulture);
            }
        }
        
        internal static string InvalidUrl {
            get {
                return ResourceManager.GetString("InvalidUrl", resourceCulture);
            }
        }
        
        internal static string LaunchFailed {
            get {
                return ResourceManager.GetString("LaunchFailed", resourceCulture);
            }
        }
        
        internal static string LoadDBError {
            get {
                return ResourceManager.GetString("LoadDBError", resourceCulture);
            }
        }
        
        internal static string LoadFailed {
            get {
                return ResourceManager.GetString("LoadFailed", resourceCulture);
            }
        }
        
        internal static string LoseWorkMsg {
            get {
                return ResourceManager.GetString("LoseWorkMsg", resourceCulture);
            }
        }
        
        internal static string LoseWorkYesNo {
            get {
                return ResourceManager.GetString("LoseWorkYesNo", resourceCulture);
            }
        }
        
        internal static string NameNotUniqueError {
            get {
                return ResourceManager.GetString("NameNotUniqueError", resourceCulture);
            }
        }
        
        internal static string NoChanges {
            get {
                return ResourceManager.GetString("NoChanges", resourceCulture);
            }
        }
        
        internal static string NoPriceConfigured {
            get {
                return ResourceManager.GetString("NoPriceConfigured", resourceCulture);
            }
        }
        
        internal static string NoSelectionErrorMsg {
            get {
                return ResourceManager.GetString("NoSelectionErrorMsg", resourceCulture);
            }
        }
        
        internal static string NotUnique {
            get {
                return ResourceManager.GetString("NotUnique", resourceCulture);
            }
        }
        
        internal static string NullReference {
            get {
                return ResourceManager.GetString("NullReference", resourceCulture);
            }
        }
        
        internal static string ObjectDuplicate {
            get {
                return ResourceManager.GetString("ObjectDuplicate", resourceCulture);
            }
        }
        
        internal static string ObjectIdNotFound {
            get {
                return ResourceManager.GetString("ObjectIdNotFound", resourceCulture);
            }
        }
        
        internal static string ObjectNotFound {
            get {
                return ResourceManager.GetString("ObjectNotFound", resourceCulture);
            }
        }
        
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }
        
        internal static string ParseError {
            get {
                return ResourceManager.GetString("ParseError", resourceCulture);
            }
        }
        
        internal static string ProjectClosed {
            get {
                return ResourceManager.GetString("ProjectClosed", resourceCulture);
            }
        }
        
        internal static string QuestionMsg {
            get {
                return ResourceManager.GetString("QuestionMsg", resourceCulture);
            }
        }
        
        internal static string SameDBMsg {
            get {
                return ResourceManager.GetString("SameDBMsg", resourceCulture);
            }
        }
        
        internal static string SaveBeforeExit {
            get {
                return ResourceManager.GetString("SaveBeforeExit", resourceCulture);
            }
        }
        
        internal static string SaveErrorMsg {
            get {
                return ResourceManager.GetString("SaveErrorMsg", resourceCulture);
            }
        }
        
        internal static string SelectedItemErrorMsg {
            get {
                return ResourceManager.GetString("SelectedItemErrorMsg", resourceCulture);
            }
        }
        
        internal static string SuccessMsg {
            get {
                return ResourceManager.GetString("SuccessMsg", resourceCulture);
            }
        }
        
        internal static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }
        
        internal static string ValidationErrorMsg {
            get {
                return ResourceManager.GetString("ValidationErrorMsg", resourceCulture);
            }
        }
        
        internal static string ValueError {
            get {
                return ResourceManager.GetString("ValueError", resourceCulture);
            }
        }
        
        internal static string ValueMissingError {
            get {
                return ResourceManager.GetString("ValueMissingError", resourceCulture);
            }
        }
        
        internal static string ValueOutOfRange {
            get {
                return ResourceManager.GetString("ValueOutOfRange", resourceCulture);
            }
        }
        
        internal static string ValueZeroError {
            get {
                return ResourceManager.GetString("ValueZeroError", resourceCulture);
            }
        }
    }
}
