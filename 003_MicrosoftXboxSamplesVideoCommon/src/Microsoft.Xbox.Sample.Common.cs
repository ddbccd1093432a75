/*
 * Declares shared contracts for a video sample: enums for choosing a data provider, key-request
 * result codes, programming modes and error-dialog button choices, plus interfaces for signed-in
 * users and their repository, message boxes, mergeable items, web requests and serialization.
 * Every type here is an enum or an interface, so behaviour lives in the implementing classes. The
 * web-request interface returns nothing from its methods and hands results to caller-supplied
 * callbacks instead.
 */
namespace Microsoft.Xbox.Samples.Video.Common {
    using Microsoft.Xbox.Samples.Video.Common.Authentication;
    using Microsoft.Xbox.Samples.Video.Common.Exceptions;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.Merge;
    using Microsoft.Xbox.Samples.Video.Common.Network;
    using Microsoft.Xbox.Samples.Video.Common.Serialization;
    using Microsoft.Xna.Framework.GamerServices;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Values are explicit, so Cms is 0 and is also what default(DataProviderImplementation)
    /// yields. Changing a number alters any stored or compared integer form.
    /// </summary>
    public enum DataProviderImplementation {
        
        Cms = 0,
        
        Caspian = 1,
        
        Sample = 2,
    }
    
    /// <summary>
    /// Values are explicit and no member uses 5. Casting an integer such as 5 still gives a
    /// KeyReturnCodes value with no name, so a switch over these codes needs a default branch to
    /// handle it.
    /// </summary>
    public enum KeyReturnCodes {
        
        TOKENEXPIRED = 1,
        
        DEVICENOTSUBSCRIBED = 2,
        
        WANIPINVALID = 3,
        
        TOKENPARSEERROR = 4,
        
        INVALIDKEYREQURL = 6,
        
        SUBSCRIPTIONVERIFICATIONFAILED = 7,
        
        ERRRETRIEVINGDESKEY = 8,
    }
    
    /// <summary>
    /// Numbering is implicit: StandardProgramming is 0, FamilyProgramming 1, RealXboxLivePrivilege
    /// 2. Reordering the members changes those values, and StandardProgramming is the default.
    /// </summary>
    public enum ProgrammingMode {
        
        StandardProgramming,
        
        FamilyProgramming,
        
        RealXboxLivePrivilege,
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Authentication {
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Every member is read-write, so any holder of the interface can change the token, gamer tag
    /// or player index. XboxUserId is a 64-bit long.
    /// </summary>
    public interface IAuthenticatedUser {
        
        string AppToken {
            get;
            set;
        }
        
        bool IsNewEula {
            get;
            set;
        }
        
        string GamerTag {
            get;
            set;
        }
        
        bool IsApplicationOwnerUser {
            get;
            set;
        }
        
        int PlayerIndex {
            get;
            set;
        }
        
        long XboxUserId {
            get;
            set;
        }
    }
    
    
    /// <summary>
    /// Users are added, removed and looked up by gamer tag string.
    /// </summary>
    public interface IAuthenticatedUserRepository {
        
        int EngagedUserIndex {
            get;
            set;
        }
        
        string CurrentlyAuthenticatedUserGamerTag {
            get;
            set;
        }
        
        /// <summary>
        /// Get-only through this interface, so callers cannot assign the current user here. Which
        /// user it returns is up to the implementation.
        /// </summary>
        IAuthenticatedUser AuthenticatedUser {
            get;
        }
        
        void AddAuthenticatedUser(string gamerTag, IAuthenticatedUser authenticatedUser);
        
        void RemoveAuthenticatedUser(string gamerTag);
        
        IAuthenticatedUser GetAuthenticatedUserByGamerTag(string gamerTag);
        
        List<string> AuthenticatedUserGamerTags();
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Exceptions {
    
    
    /// <summary>
    /// Implicit numbering from 0, with RetryOrExitApplication as 0 and the default. Inserting a
    /// member shifts every later value.
    /// </summary>
    public enum ErrorOptions {
        
        RetryOrExitApplication,
        
        ExitApplication,
        
        ApplicationHomeOrExitApplication,
        
        OkOnly,
        
        OkCancel,
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Helpers {
    using Microsoft.Xna.Framework.GamerServices;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Show takes no title, text or buttons, only an optional player index. The dialog content is
    /// therefore carried by the settable properties.
    /// </summary>
    public interface IMessageBoxHelper {
        
        string Title {
            get;
            set;
        }
        
        string Text {
            get;
            set;
        }
        
        MessageBoxIcon Icon {
            get;
            set;
        }
        
        List<string> ButtonStrings {
            get;
            set;
        }
        
        void Show(int playerIndex);
        
        void Show();
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Merge {
    
    
    /// <summary>
    /// Get-only string, so implementers decide how the identifier is produced.
    /// </summary>
    public interface IMergeable {
        
        string MergeIdentifier {
            get;
        }
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Network {
    using Newtonsoft.Json.Linq;
    using System;
    using System.IO;
    
    
    /// <summary>
    /// Each method returns void and delivers its outcome through an Action callback. The overloads
    /// vary by optional auth header, optional failure callback and a flag about navigating to an
    /// error page. The generic fetches require T to be a reference type.
    /// </summary>
    public interface INetworkWebRequestMaker {
        
        void FetchUrlAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class;
        
        void FetchUrlAndDeserializeTo<T>(Uri url, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;
        
        void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable) where T : class;
        
        void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException) where T : class;
        
        void FetchUrlAndDeserializeTo<T>(Uri url, string authHeader, Action<string, T> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenFetchFails, bool navigateToErrorPageOnWebException) where T : class;
        
        void FetchImageStream(Uri imageIri, Action<Stream> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException);
        
        void FetchUrl(Uri url, Action<string> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException);
        
        void PutContentToUrl(string content, Uri url, Action<bool, string> actionToInvokeWhenResultIsAvailable);
        
        void PutContentToUrl(string content, Uri url, string authHeader, Action<bool, string> actionToInvokeWhenResultIsAvailable);
        
        void FetchJObjectFromUrl(Uri url, Action<string, JObject> actionToInvokeWhenResultIsAvailable);
        
        void FetchJObjectFromUrl(Uri url, Action<string, JObject> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnException);
        
        void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable);
        
        void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable, bool navigateToErrorPageOnWebException);
        
        void FetchJObjectFromUrl(Uri url, string authHeader, Action<string, JObject> actionToInvokeWhenResultIsAvailable, Action<Exception> actionToInvokeWhenRequestFails, bool navigateToErrorPageOnWebException);
    }
}
namespace Microsoft.Xbox.Samples.Video.Common.Serialization {
    
    
    /// <summary>
    /// The class constraint on both methods rules out value types. Deserialize takes a string
    /// parameter named xmlString.
    /// </summary>
    public interface ISerialization {
        
        string Serialize<T>(T item) where T : class;
        
        T Deserialize<T>(string xmlString) where T : class;
    }
}
