/*
 * Keeps the IRC network list, plus a list of channels that belong to no network, in two static
 * collections, and loads and stores both as one XML file under the data directory. Read rebuilds
 * both collections from the file. Save writes them back in the same element layout, so Read can
 * load a file written by Save. Each network (objNet) owns its own server list, channel list,
 * settings (objConf) and connection counter (objStat). The collection classes wrap CollectionBase
 * with typed indexers that return null when an index is past the end or a name is not found. Read
 * must run before Networks, GetNet or ChanArray, which use the collections without a null check.
 */
using System;
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace Nirc.Data.Net
{
	public class Network
	{
		/// <summary>
		/// Networks loaded by Read. It stays null until Read or the Net setter assigns it, and Save
		/// writes nothing while it is null.
		/// </summary>
		private static NetCollection _net;
		/// <summary>
		/// Channels kept outside any network, written under the root's top-level Chan element.
		/// </summary>
		private static ChanCollection _chan;

		#region Open/Save

		/// <summary>
		/// Replaces both collections with empty ones before checking for the file, so a missing
		/// file leaves empty collections rather than null, and any earlier content is dropped.
		/// Unknown element names at every level fall through the switch statements and are ignored.
		/// </summary>
		public static void Read()
		{
			_net = new NetCollection();
			_chan = new ChanCollection();
			if (System.IO.File.Exists(Path.DataDir + Path.NetworkFile))
			{
				XmlDocument config = new XmlDocument();
				config.Load(Path.DataDir + Path.NetworkFile);

				// LastChild is the root element, because Save writes the XML declaration as the
				// first child and the Root element after it.
				if (config.HasChildNodes && config.LastChild.HasChildNodes)
				{
					foreach (XmlNode node in config.LastChild.ChildNodes)
					{
						switch (node.Name)
						{
							case "Networks":
								foreach (XmlNode net in node.ChildNodes)
								{
									// Each network is stored as an element named after the
									// network, encoded by Save where the name is no valid XML name.
									string nodeName = XmlConvert.DecodeName(net.Name);
									objNet n = new objNet(nodeName);
									if (node.HasChildNodes)
									{
										foreach (XmlNode subnode in net.ChildNodes)
										{
											switch (subnode.Name)
											{
												case "Serv":
													if (subnode.HasChildNodes)
													{
														// Entry element names (n0, n1, ...) are not checked,
														// so each child that has content becomes one server.
														foreach (XmlNode servnode in subnode.ChildNodes)
														{
															if (servnode.HasChildNodes)
															{
																objServ serv = new objServ();
																foreach (XmlNode confnode in servnode.ChildNodes)
																{
																	// An element with no text leaves the field null. A
																	// server whose Host stays null is dropped by
																	// ServCollection.Add.
																	string nodevalue = null;
																	if (confnode.HasChildNodes && confnode.FirstChild.Value != null)
																		nodevalue = confnode.FirstChild.Value;
																	switch (confnode.Name)
																	{
																		case "Host":
																			serv.Host = nodevalue;
																			break;
																		case "Port":
																			serv.Port = nodevalue;
																			break;
																		case "User":
																			serv.User = nodevalue;
																			break;
																		case "Pass":
																			serv.Pass = nodevalue;
																			break;
																	}
																}
																n.Serv.Add(serv);
															}
														}
													}
													break;
												case "Chan":
													if (subnode.HasChildNodes)
													{
														foreach (XmlNode chanNode in subnode.ChildNodes)
														{
															if (chanNode.HasChildNodes)
															{
																objChan c = new objChan();
																foreach (XmlNode conf in chanNode.ChildNodes)
																{
																	string v = null;
																	if (conf.HasChildNodes && conf.FirstChild.Value != null)
																		v = conf.FirstChild.Value;
																	switch (conf.Name)
																	{
																		case "Chan":
																			c.Chan = v;
																			break;
																		case "Auto":
																			// bool.Parse accepts True or False in any letter
																			// case, which is what Save writes through ToString.
																			// A missing or other value throws, and the flag is
																			// read as false.
																			try
																			{
																				c.AutoJoin = bool.Parse(v);
																			}
																			catch (Exception)
																			{
																				c.AutoJoin = false;
																			}
																			break;
																	}
																}
																n.Chan.Add(c);
															}
														}
													}
													break;
												case "Conf":
													if (subnode.HasChildNodes)
													{
														// A Conf element with children replaces the default
														// objConf made by the constructor. Without one, the
														// network keeps empty settings.
														objConf c = new objConf();
														foreach (XmlNode conf in subnode.ChildNodes)
														{
															string v = null;
															if (conf.HasChildNodes && conf.FirstChild.Value != null)
																v = conf.FirstChild.Value;
															switch (conf.Name)
															{
																case "Nick":
																	c.Nick = v;
																	break;
																case "Nock":
																	c.Nock = v;
																	break;
																case "Name":
																	c.Name = v;
																	break;
																case "Port":
																	c.Port = v;
																	break;
																case "HideJoin":
																	try
																	{
																		c.HideJoin = bool.Parse(v);
																	}
																	catch (Exception)
																	{
																		c.HideJoin = false;
																	}
																	break;
																case "HidePart":
																	try
																	{
																		c.HidePart = bool.Parse(v);
																	}
																	catch (Exception)
																	{
																		c.HidePart = false;
																	}
																	break;
															}
														}
														n.Conf = c;
													}
													break;
												case "Stat":
													if (subnode.HasChildNodes)
													{
														objStat s = new objStat();
														foreach (XmlNode stat in subnode.ChildNodes)
														{
															// Starts as an empty string, not null, so int.Parse
															// on an empty or non-numeric value throws
															// FormatException and the counter is set to 0.
															string v = "";
															if (stat.HasChildNodes && stat.FirstChild.Value != null)
																v = stat.FirstChild.Value;
															switch (stat.Name)
															{
																case "Connected":
																	try
																	{
																		s.setConnected(int.Parse(v));
																	}
																	catch (Exception)
																	{
																		s.setConnected(0);
																	}
																	break;
															}
														}
														n.Stat = s;
													}
													break;
											}
										}
										_net.Add(n);
									}
								}
								break;
							// Top-level Chan holds the channels that belong to no network.
							case "Chan":
								if (node.HasChildNodes)
								{
									foreach (XmlNode chanNode in node.ChildNodes)
									{
										objChan c = new objChan();
										// Unlike the per-network list, an entry with no children
										// still adds a channel object whose name is null.
										if (chanNode.HasChildNodes)
										{
											foreach (XmlNode conf in chanNode.ChildNodes)
											{
												string v = null;
												if (conf.HasChildNodes && conf.FirstChild.Value != null)
													v = conf.FirstChild.Value;
												switch (conf.Name)
												{
													case "Chan":
														c.Chan = v;
														break;
													case "Auto":
														try
														{
															c.AutoJoin = Boolean.Parse(v);
														}
														catch
														{
															c.AutoJoin = false;
														}
														break;
												}
											}
										}
										Chan.Add(c);
									}
								}
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole document from memory and overwrites the file, so nothing from the old
		/// file is kept. Does nothing until _net has been set by Read or by the Net setter.
		/// </summary>
		public static void Save()
		{
			if (_net != null)
			{
				XmlDocument myXmlDocument = new XmlDocument();
				// The declaration is appended before the root so that the root is the document's
				// last child, which Read relies on.
				myXmlDocument.AppendChild(myXmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));

				XmlNode root = myXmlDocument.CreateElement("Root");
				XmlNode networks = myXmlDocument.CreateElement("Networks");

				foreach (objNet net in _net)
				{
					// The element name is the network name, encoded where it is no valid XML name.
					// Read rebuilds the name from that element name.
					XmlNode netNode = myXmlDocument.CreateElement(XmlConvert.EncodeLocalName(net.Name));

					XmlNode servers = myXmlDocument.CreateElement("Serv");
					XmlNode channels = myXmlDocument.CreateElement("Chan");
					XmlNode configs = myXmlDocument.CreateElement("Conf");
					XmlNode stats = myXmlDocument.CreateElement("Stat");

					// Entry names use the index in the collection, so skipped entries leave gaps
					// such as n0, n2. Read ignores these names.
					for (int i = 0; i < net.Serv.Count; i++)
					{
						// Servers with no host are not written, matching ServCollection.Add, which
						// would drop them on reading anyway.
						if (net.Serv[i].Host != null && net.Serv[i].Host != "")
						{
							XmlNode entryNode = myXmlDocument.CreateElement("n" + i);

							XmlNode valueNode = myXmlDocument.CreateElement("Host");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(net.Serv[i].Host));
							entryNode.AppendChild(valueNode);

							valueNode = myXmlDocument.CreateElement("Port");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(net.Serv[i].Port));
							entryNode.AppendChild(valueNode);

							valueNode = myXmlDocument.CreateElement("User");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(net.Serv[i].User));
							entryNode.AppendChild(valueNode);

							valueNode = myXmlDocument.CreateElement("Pass");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(net.Serv[i].Pass));
							entryNode.AppendChild(valueNode);

							servers.AppendChild(entryNode);
						}
					}

					for (int i = 0; i < net.Chan.Count; i++)
					{
						objChan chan = net.Chan[i];
						if (chan.Chan != null && chan.Chan != "")
						{
							XmlNode entryNode = myXmlDocument.CreateElement("n" + i);

							XmlNode valueNode = myXmlDocument.CreateElement("Chan");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(chan.Chan));
							entryNode.AppendChild(valueNode);

							valueNode = myXmlDocument.CreateElement("Auto");
							valueNode.AppendChild(myXmlDocument.CreateTextNode(chan.AutoJoin.ToString()));
							entryNode.AppendChild(valueNode);

							channels.AppendChild(entryNode);
						}
					}

					// Each network writes its settings and counter whether or not they were
					// changed.
					XmlNode confNode = myXmlDocument.CreateElement("Nick");
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.Conf.Nick));
					configs.AppendChild(confNode);

					confNode = myXmlDocument.CreateElement("Nock");
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.Conf.Nock));
					configs.AppendChild(confNode);

					confNode = myXmlDocument.CreateElement("Name");
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.Conf.Name));
					configs.AppendChild(confNode);

					confNode = myXmlDocument.CreateElement("Port");
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.Conf.Port));
					configs.AppendChild(confNode);

					confNode = myXmlDocument.CreateElement("HideJoin");
					// HideJoin and HidePart are read through the network's own properties, which
					// forward to the same objConf values.
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.HideJoin.ToString()));
					configs.AppendChild(confNode);

					confNode = myXmlDocument.CreateElement("HidePart");
					confNode.AppendChild(myXmlDocument.CreateTextNode(net.HidePart.ToString()));
					configs.AppendChild(confNode);

					// Stats
					XmlNode cConnected = myXmlDocument.CreateElement("Connected");
					// Written as a decimal integer, which Read turns back into the counter with
					// int.Parse.
					cConnected.AppendChild(myXmlDocument.CreateTextNode(net.Stat.Connected.ToString()));
					stats.AppendChild(cConnected);

					netNode.AppendChild(servers);
					netNode.AppendChild(channels);
					netNode.AppendChild(configs);
					netNode.AppendChild(stats);

					networks.AppendChild(netNode);
					// Appending networks again on every pass does not duplicate it, because
					// XmlNode.AppendChild moves a node that is already in the tree. With no
					// networks at all, no Networks element is written.
					root.AppendChild(networks);
				}

				// And now Chan

				XmlNode chanNodes = myXmlDocument.CreateElement("Chan");
				// Global channels follow the same rule as per-network ones: entries with no name
				// are skipped.
				for (int i = 0; i < _chan.Count; i++)
				{
					objChan chan = _chan[i];
					if (chan.Chan != null && chan.Chan != "")
					{
						XmlNode entryNode = myXmlDocument.CreateElement("n" + i);

						XmlNode valueNode = myXmlDocument.CreateElement("Chan");
						valueNode.AppendChild(myXmlDocument.CreateTextNode(chan.Chan));
						entryNode.AppendChild(valueNode);

						valueNode = myXmlDocument.CreateElement("Auto");
						valueNode.AppendChild(myXmlDocument.CreateTextNode(chan.AutoJoin.ToString()));
						entryNode.AppendChild(valueNode);

						chanNodes.AppendChild(entryNode);
					} // Chan
				} // For loop
				root.AppendChild(chanNodes);

				// Save to file
				myXmlDocument.AppendChild(root);
				// The same path that Read loads from.
				myXmlDocument.Save(Path.DataDir + Path.NetworkFile);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Names in collection order, or null rather than an empty array when there are no
		/// networks.
		/// </summary>
		public static string[] Networks
		{
			get
			{
				if (_net.Count > 0)
				{
					string[] array = new string[_net.Count];
					for (int i = 0; i < _net.Count; i++)
						array[i] = _net[i].Name;
					return array;
				}
				return null;
			}
		}

		/// <summary>
		/// NetCollection compares names case-sensitively. A name that differs only in letter case
		/// returns null here even though Exists returns true for it.
		/// </summary>
		public static objNet GetNet(string name)
		{
			if (_net.Exists(name))
				return _net[name];
			return null;
		}

		/// <summary>
		/// Matches names ignoring case, and returns false instead of throwing when Read has not
		/// run.
		/// </summary>
		public static bool Exists(string name)
		{
			if (_net != null)
				foreach (objNet n in _net)
					if (n.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
						return true;
			return false;
		}

		#endregion

		#region Properties

		public static NetCollection Net
		{
			get { return _net; }
			set { _net = value; }
		}

		public static ChanCollection Chan
		{
			get { return _chan; }
			set { _chan = value; }
		}

		/// <summary>
		/// Lists the channels of each network in network order, then the global channels. For
		/// example, two networks with 2 and 1 channels plus 3 global channels give 6 entries:
		/// indexes 0–1 from the first network, 2 from the second, and 3–5 global. Returns null
		/// rather than an empty array when the total is 0.
		/// </summary>
		public static objChan[] ChanArray
		{
			get
			{
				if (_net.Count > 0 || _chan.Count > 0)
				{
					int count = 0;
					for (int i = 0; i < _net.Count; i++)
						count += _net[i].Chan.Count;
					count += _chan.Count;
					if (count > 0)
					{
						objChan[] chans = new objChan[count];
						int k = 0;
						for (int i = 0; i < _net.Count; i++)
							for (int j = 0; j < _net[i].Chan.Count; j++)
							{
								chans[k] = _net[i].Chan[j];
								k++;
							}
						for (int i = 0; i < _chan.Count; i++)
						{
							chans[k] = _chan[i];
							k++;
						}
						return chans;
					}
				}
				return null;
			}
		}

		#endregion
	}

	/// <summary>
	/// One network: its name plus its own servers, channels, settings and counter. The constructor
	/// creates all four parts, so they are non-null unless a setter replaces them.
	/// </summary>
	public class objNet
	{
		private string _name;

		private ServCollection _serv;
		private ChanCollection _chan;
		private objConf _conf;
		private objStat _stat;

		public objNet(string name)
		{
			_name = name;
			_serv = new ServCollection();
			_chan = new ChanCollection();
			_conf = new objConf();
			_stat = new objStat();
		}

		#region Public properties
		/// <summary>
		/// These System.ComponentModel attributes only describe the properties to designers and
		/// property editors; they change no logic here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Category("Servers")]
		public ServCollection Serv { get { return _serv; } set { _serv = value; } }

		[Category("Channels")]
		public ChanCollection Chan { get { return _chan; } set { _chan = value; } }

		[Bindable(BindableSupport.Yes, BindingDirection.TwoWay)]
		public objConf Conf { get { return _conf; } set { _conf = value; } }

		public objStat Stat { get { return _stat; } set { _stat = value; } }

		/// <summary>
		/// Picks one server at random on each read. Next(0, Count) yields 0 to Count-1, so with
		/// three servers any of indexes 0, 1 or 2 can come back, and two reads in a row can return
		/// different hosts.
		/// </summary>
		public string Host
		{
			get
			{
				if (_serv.Count > 0)
				{
					Random r = new Random();
					objServ server = _serv[r.Next(0, _serv.Count)];
					if (server != null)
						return server.Host;
					return null;
				}
				return null;
			}
		}

		/// <summary>
		/// Always uses the first server, independent of which server Host picked. Falls back to
		/// 6667 when there is no server or the port text does not parse to a positive number:
		/// "7000" gives 7000, while "abc" or "0" give 6667.
		/// </summary>
		public int Port
		{
			get
			{
				if (_serv.Count > 0)
				{
					objServ server = _serv[0];
					if (server != null)
					{
						int p;
						int.TryParse(server.Port, out p);
						if (p > 0)
							return p;
						return 6667;
					}
					return 6667;
				}
				return 6667;
			}
		}

		[Category("User Information")]
		public string Name { get { return _name; } set { _name = value; } }
		[Category("User Information")]
		public string Nick { get { return _conf.Nick; } set { _conf.Nick = value; } }
		[Category("User Information")]
		public string Nock { get { return _conf.Nock; } set { _conf.Nock = value; } }
		[Category("User Information")]
		[Description("Your Real name")]
		public string RealName { get { return _conf.Name; } set { _conf.Name = value; } }

		[Category("Settings")]
		public bool HideJoin { get { return _conf.HideJoin; } set { _conf.HideJoin = value; } }
		[Category("Settings")]
		public bool HidePart { get { return _conf.HidePart; } set { _conf.HidePart = value; } }

		[Category("Statistics")]
		public int Connected { get { return _stat.Connected; } }

		#endregion

		#region Methods

		/// <summary>
		/// Records the login nick only if none is set yet, so a nick that is already configured is
		/// never overwritten.
		/// </summary>
		public void SaveLogin(string nick)
		{
			if (this.Nick == null)
				this.Nick = nick;
		}

		/// <summary>
		/// Each value is checked on its own, so an existing nick is kept while an empty real name
		/// is still filled in.
		/// </summary>
		public void SaveLogin(string nick, string realname)
		{
			if (this.Nick == null)
				this.Nick = nick;
			if (this.RealName == null)
				this.RealName = realname;
		}

		#endregion
	}

	/// <summary>
	/// Class contains server info.
	/// </summary>
	public class objServ
	{
		private string _host;
		private string _port;
		private string _user;
		private string _pass;

		/// <summary>
		/// Port is kept as text; objNet.Port parses it.
		/// </summary>
		public objServ()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="host">Host</param>
		public objServ(string host)
		{
			_host = host;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="host">Host</param>
		/// <param name="port">Port</param>
		public objServ(string host, string port)
		{
			_host = host;
			_port = port;
		}
		#region Public properties
		[Category("Server")]
		public string Host { get { return _host; } set { _host = value; } }

		[Category("Server")]
		public string Port { get { return _port; } set { _port = value; } }

		[Category("User Information")]
		public string User { get { return _user; } set { _user = value; } }

		[PasswordPropertyText(true)]
		[Category("User Information")]
		public string Pass { get { return _pass; } set { _pass = value; } }
		#endregion
	}

	/// <summary>
	/// A channel name with an auto-join flag, which defaults to false.
	/// </summary>
	public class objChan
	{
		private string _chan;
		private bool _auto;

		public objChan()
		{
		}

		public objChan(string chan)
		{
			_chan = chan;
		}

		#region Public properties

		public string Chan { get { return _chan; } set { _chan = value; } }

		public bool AutoJoin { get { return _auto; } set { _auto = value; } }

		#endregion
	}

	public class objConf
	{
		private string _nick;
		private string _nock;
		private string _name;
		private string _port;

		private bool _hideJoin;
		private bool _hidePart;

		#region Public properties

		public string Nick { get { return _nick; } set { _nick = value; } }
		public string Nock { get { return _nock; } set { _nock = value; } }
		public string Name { get { return _name; } set { _name = value; } }
		public string Port { get { return _port; } set { _port = value; } }

		public bool HideJoin { get { return _hideJoin; } set { _hideJoin = value; } }
		public bool HidePart { get { return _hidePart; } set { _hidePart = value; } }

		#endregion
	}

	/// <summary>
	/// The counter can only change through setConnected, which Read uses, and incConnected.
	/// </summary>
	public class objStat
	{
		private int _connected;

		public int Connected { get { return _connected; } }

		public void setConnected(int i)
		{
			_connected = i;
		}

		public void incConnected()
		{
			_connected++;
		}
	}

	#region Collections

	/// <summary>
	/// Add rejects servers with a null or empty host, so servers that arrive through it give the
	/// lookups below a host to compare.
	/// </summary>
	public class ServCollection : System.Collections.CollectionBase
	{
		public void Add(objServ serv)
		{
			if (serv != null && serv.Host != null && serv.Host != "")
				List.Add(serv);
		}

		/// <summary>
		/// Removes only the first server whose host matches, ignoring case.
		/// </summary>
		public void Remove(string host)
		{
			if (Exists(host))
			{
				for (int i = 0; i < this.Count; i++)
					if (((objServ)List[i]).Host.Equals(host, StringComparison.OrdinalIgnoreCase))
					{
						List.RemoveAt(i);
						return;
					}
			}
		}

		public bool Exists(string host)
		{
			if (this.Count > 0)
				for (int i = 0; i < this.Count; i++)
					if (((objServ)List[i]).Host.Equals(host, StringComparison.OrdinalIgnoreCase))
						return true;
			return false;
		}

		/// <summary>
		/// Returns the first server whose host matches, ignoring case, or null when there is none.
		/// </summary>
		public objServ this[string host]
		{
			get
			{
				if (this.Exists(host))
				{
					for (int i = 0; i < this.Count; i++)
						if (((objServ)List[i]).Host.Equals(host, StringComparison.OrdinalIgnoreCase))
							return (objServ)List[i];
					return null;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null for an index at or past Count. A negative index goes to the inner list,
		/// which throws ArgumentOutOfRangeException.
		/// </summary>
		public objServ this[int Index]
		{
			get
			{
				if (this.Count > 0)
					if (Index < this.Count)
						return (objServ)List[Index];
				return null;
			}
		}
	}

	public class ChanCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Accepts a channel whose name is null, unlike ServCollection.Add, which checks the host.
		/// </summary>
		public void Add(objChan chan)
		{
			if (chan != null)
				List.Add(chan);
		}

		/// <summary>
		/// Removes every match; the loop runs backwards, so no match is skipped.
		/// </summary>
		public void Remove(string chan)
		{
			if (Exists(chan))
			{
				for (int i = this.Count - 1; i >= 0; i--)
					if (((objChan)List[i]).Chan.Equals(chan, StringComparison.OrdinalIgnoreCase))
						this.RemoveAt(i);
			}
		}

		/// <summary>
		/// Compares channel names ignoring case.
		/// </summary>
		public bool Exists(string chan)
		{
			if (this.Count > 0)
				for (int i = 0; i < this.Count; i++)
					if (((objChan)List[i]).Chan.Equals(chan, StringComparison.OrdinalIgnoreCase))
						return true;
			return false;
		}

		public objChan this[string chan]
		{
			get
			{
				if (this.Exists(chan))
				{
					for (int i = 0; i < this.Count; i++)
						if (((objChan)List[i]).Chan.Equals(chan, StringComparison.OrdinalIgnoreCase))
							return (objChan)List[i];
					return null;
				}
				return null;
			}
		}

		public objChan this[int Index]
		{
			get
			{
				if (this.Count > 0)
					if (Index < this.Count)
						return (objChan)List[Index];
				return null;
			}
		}
	}

	/// <summary>
	/// Add takes any value, null included. Name lookups here use string.Equals, which is ordinal
	/// and case-sensitive.
	/// </summary>
	public class NetCollection : System.Collections.CollectionBase
	{
		public void Add(objNet n)
		{
			List.Add(n);
		}

		public bool Exists(string name)
		{
			if (this.Count > 0)
				for (int i = 0; i < this.Count; i++)
					if (((objNet)List[i]).Name.Equals(name))
						return true;
			return false;
		}

		public objNet this[int Index]
		{
			get
			{
				if (this.Count > 0)
					if (Index < this.Count)
						return (objNet)List[Index];
				return null;
			}
		}

		/// <summary>
		/// Returns the first network whose name matches exactly, or null.
		/// </summary>
		public objNet this[string name]
		{
			get
			{
				if (this.Count > 0)
					for (int i = 0; i < this.Count; i++)
						if (((objNet)List[i]).Name.Equals(name))
							return (objNet)List[i];
				return null;
			}
		}
	}

	#endregion
}
