/*
 * Filter help window that binds to itself and lists filter expression operators. Each operator is
 * an OperatorObject holding the operator text, a description and sample expressions. The list is
 * filled by a field initializer, so it is complete before the constructor sets the DataContext.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;


namespace PartsBin.Views
{
	public partial class FilterHelpWindow : MetroWindowBase
	{
        /// <summary>
        /// An example can hold several sample expressions joined by \r\n, so each shows on its own
        /// line. These strings are display text only and are not evaluated here.
        /// </summary>
        private ObservableCollection<OperatorObject> _operatorCollection = new ObservableCollection<OperatorObject>()
        {
            new OperatorObject("<> and =", 
                "Performs equality testing.",
                "CurentStock = 10\r\nCurrentStock <> 10"),

            new OperatorObject("<,>,<= and >=", "Performs comparison of values. These comparisons can be numeric(with numeric data types) or alphabetic dictionary comparisons(with string data types).",
                "CurrentStock >= 10\r\nCurrentStock <= 10"),

            new OperatorObject("+", "Adds two numeric values or concatenates a string.",
                "CurrentStock + 2 > 10"),

            new OperatorObject("-", "Subtracts one value from another.",
                "CurrentStock - 2 > 10"),

            new OperatorObject("*", "Multiples two numeric values.",
                "CurrentStock * 2 > 10"),

            new OperatorObject("/", "Divides one numeric value from another.",
                "CurrentStock / 2 > 10"),

            new OperatorObject("%",  

                "Finds the modulus (the remainder after one number is divided by another.",
                "CurrentStock + 2 > 10"),

            new OperatorObject("AND", "Combines more than one clause.  Records must match all criteria to be displayed",
                "Name like \"74HCT%\" AND CurrentStock > 10"),

            new OperatorObject("OR", "Combines more than one clause. Records must match at least one of the filter expressions to be displayed.",
                 "CurrentStock > 10 OR Manufacturer = 'Texas Instruments'"),

            new OperatorObject("NOT", "Reverses an expression. Can be used in conjunction " +
                                      "with any other clause.", "CurrentStock > 10 AND " +
                                      "NOT Manufacturer = 'Texas Instruments'"),

            new OperatorObject("IN(a,b,c)", "A short form for using an OR clause with the same field. Tests for " +
                                            "equality between a column and the specified values (a,b, and c).",
                                            "CurrentStock in(10,20,30)"),

            new OperatorObject("LIKE", "Performs pattern matching with string data types.", "Name like '74HCT%'")
        };

        /// <summary>
        /// The setter replaces the collection without raising a change notification. A collection
        /// assigned after the DataContext is set does not reach existing bindings.
        /// </summary>
        public ObservableCollection<OperatorObject> OperatorCollection
        {
            get => _operatorCollection;
            set => _operatorCollection = value;
        }

        public RelayCommand TileCommand { get; set; }

        public FilterHelpWindow()
        {
            InitializeComponent();
            DataContext = this;

            // The can-execute delegate returns true, so the command is always enabled.
            TileCommand = new RelayCommand(p => ExecuteTileCommand(p),p => true);
        }
        void ExecuteTileCommand(object param)
        {
            
        }

	}

    /// <summary>
    /// Data holder for one help entry. Its plain auto-properties raise no change notification, so
    /// later edits are not pushed to bound controls.
    /// </summary>
    public class OperatorObject
    {
        public string Operator { get; set; }

        public string Description { get; set; }

        public string Example { get; set; }

        /// <summary>
        /// Stores the three strings as given, without checks, so null values reach the bindings
        /// unchanged.
        /// </summary>
        public OperatorObject(string op, string desc, string ex)
        {
            Operator = op;
            Description = desc;
            Example = ex;
        }
    }
}
