namespace UtilitiesLibrary.Configuration.CustomEventArgs
{
    public class OnvalueChangedEventArgs
    {
        public string Package { get; set; }

        /// <summary>
        /// Leaves Package null; the other constructor sets it from id.
        /// </summary>
        public OnvalueChangedEventArgs()
        { 
        }

        public OnvalueChangedEventArgs(string id)
        {
            Package = id;
        }
    }
}
