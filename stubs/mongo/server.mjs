// Stand-in for MongoDB: runs CongoDB, the in-memory MongoDB wire-protocol server of
// @push.rocks/smartmongo, on this machine. Data lives in memory while it runs.
import { CongoServer } from './smartmongo/package/dist_ts/congodb/index.js';

const port = Number(process.env.MONGO_PORT ?? 27117);
const server = new CongoServer({ host: '127.0.0.1', port });
await server.start();
console.log(`mongo stand-in listening on ${server.getConnectionUri()}`);

const stop = async () => { await server.stop(); process.exit(0); };
process.on('SIGTERM', stop);
process.on('SIGINT', stop);
