/*
 * Base mediator whose view field is injected as the mediated view type.
 */
using strange.extensions.mediation.impl;

namespace CalsaLio.Strange {
    public class HMediator<T> : Mediator where T : View {
        [Inject] public T view;
    }
}
