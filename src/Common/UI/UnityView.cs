/*
 * Control base that binds to a view model: assigning ViewModel unbinds the old model, stores the
 * new one, then binds it.
 */
namespace PelroNia.Common.UI
{
    public class UnityView<TModel> : UnityControl
    {
        private TModel viewModel;

        public TModel ViewModel
        {
            get
            {
                return this.viewModel;
            }

            set
            {
                this.SetViewModel(value);
            }
        }

        protected UnityView(string controlPath)
            : base(controlPath)
        {
        }

        protected virtual void BindData()
        {
        }

        protected virtual void UnbindData()
        {
        }

        private void SetViewModel(TModel value)
        {
            if (this.viewModel != null)
            {
                // This runs before the field changes, so an override can still detach from the old
                // model. Setting the same model again unbinds and then rebinds it.
                this.UnbindData();
            }

            this.viewModel = value;
            if (this.viewModel != null)
            {
                this.BindData();
            }
        }
    }
}
