namespace UtilitiesLibrary.Configuration.CustomEventArgs
{
    public class OnValueChangedEventArgs
    {
        public string Package { get; set; }

        /// <summary>
        /// Leaves Package null; the other constructor sets it from package.
        /// </summary>
        public OnValueChangedEventArgs()
        { 
        }

        public OnValueChangedEventArgs(string package)
        {
            Package = package;
        }
    }
}
