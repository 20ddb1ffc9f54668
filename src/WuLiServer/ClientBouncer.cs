namespace WuLiServer {
    /// <summary>
    /// Keeps new clients out while the service stops: after LockUp every new client is denied,
    /// until StartServer lets them in again.
    /// </summary>
    public class ClientBouncer {
        public static ClientBouncer Instance { get; } = new ClientBouncer();

        public bool IsLockedUp { get; private set; }

        public void LockUp() {
            IsLockedUp = true;
        }

        internal void LetIn() {
            IsLockedUp = false;
        }
    }
}
