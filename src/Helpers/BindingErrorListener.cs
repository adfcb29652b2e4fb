/*
 * Routes WPF data-binding errors to a handler the caller supplies. Constructing the listener adds
 * it to the binding trace source and raises that source's level to Error, so each reported error
 * arrives through WriteLine.
 */
using System;
using System.Diagnostics;


namespace PartsBin.Helpers
{
    public class BindingErrorListener : TraceListener
    {
        private readonly Action<string> _errorHandler;

        public BindingErrorListener(Action<string> errorHandler)
        {
            _errorHandler = errorHandler;
            var ts = PresentationTraceSources.DataBindingSource;
            ts.Listeners.Add(this);
            ts.Switch.Level = SourceLevels.Error;
        }

        public override void WriteLine(string message)
        {
            if (_errorHandler != null)
                _errorHandler(message);
        }

        public override void Write(string message)
        {
            //ignore
        }
    }

}
